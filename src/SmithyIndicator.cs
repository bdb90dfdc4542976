using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The bar under the anvil: its handle runs to and fro, and a tap hits while it is in the green area.
/// </summary>
public class SmithyIndicator : MonoBehaviour
{
    public Slider slider;
    public float speed;
    public float greenFrom;
    public float greenTo;

    int direction = 1;

    void Update()
    {
        float value = slider.value + direction * speed * Time.deltaTime;
        if (value >= 1 || value <= 0)
        {
            direction = -direction;
        }
        slider.value = System.Math.Max(0, System.Math.Min(1, value));
    }

    public bool IsHit()
    {
        return slider.value >= greenFrom && slider.value <= greenTo;
    }
}

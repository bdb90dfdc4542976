/*
 * Shows or hides a rate prompt two levels up the hierarchy, depending on whether the "RateUs"
 * PlayerPrefs key exists. Any press records the key, which hides the prompt at once and on later
 * launches.
 */
using UnityEngine;
using UnityEngine.UI;

public class RateUs : MonoBehaviour
{

    bool available;
    
	void Start ()
	{
        Init();
    }
    
    void Init()
    {
        LoadChoise();
        transform.parent.parent.gameObject.SetActive(available);
    }

    public void _GoToURL(string url)
    {
        Application.OpenURL(url);
        ButtonPressed();
    }

    public void ButtonPressed()
    {
        SaveChoise();
    }
    void SaveChoise()
    {
        PlayerPrefs.SetInt("RateUs", 1);
        Init();
    }

    void LoadChoise()
    {
        if(PlayerPrefs.HasKey("RateUs"))
        {
            available = false;
        }
        else
        {
            available = true;
        }
    }    
}

using UnityEngine;

/// <summary>
/// The x4 bonus: taps count four times while GameController.isX4Combo is set. GetBonusCount, the
/// bonuses taken, is kept in PlayerPrefs.
/// </summary>
public class ComboMultiplayer : MonoBehaviour
{
    public float duration;

    GameController gameController;

    public int multiplayer
    {
        get { return gameController.isX4Combo ? 4 : 1; }
    }

    public int GetBonusCount { get; set; }

    void Start()
    {
        gameController = GetComponent<GameController>();
    }

    public void OnMultiplayer()
    {
        GetBonusCount++;
        StartCoroutine(gameController.ComboMultyplayer(duration));
    }

    public void SaveToPlayerPrefs()
    {
        PlayerPrefs.SetInt("BonusCount", GetBonusCount);
        PlayerPrefs.Save();
    }

    public void LoadFromPlayerPrefs()
    {
        GetBonusCount = PlayerPrefs.GetInt("BonusCount");
    }
}

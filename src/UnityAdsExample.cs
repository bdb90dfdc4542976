/*
 * Shows the Unity Ads "rewardedVideo" placement when it is ready and calls cm.OnMultiplayer only
 * after the viewer finishes it; skips and failures are only logged.
 */
using UnityEngine;
using UnityEngine.Advertisements;


public class UnityAdsExample : MonoBehaviour
{
    public ComboMultiplayer cm;

    public bool IsReady()
    {
        return Advertisement.IsReady("rewardedVideo");
    }


    public void ShowRewardedAd()
    {

        // When the ad is not ready, nothing is shown and no callback runs.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
    }

    /// <summary>
    /// Runs through resultCallback once the ad closes.
    /// </summary>
    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                cm.OnMultiplayer();
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }
}

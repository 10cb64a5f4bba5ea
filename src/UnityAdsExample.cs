/*
 * Shows Unity Ads video ads on request. ShowDefaultAd plays the default placement, and
 * ShowRewardedAd plays the "rewardedVideo" placement with HandleShowResult as its completion
 * callback. If a placement is not ready, each method only logs a message and shows nothing. The
 * callback only logs whether the ad finished, was skipped or failed; nothing is granted here.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsExample : MonoBehaviour
{
    // Shows an ad using the default Placement ID.
    public void ShowDefaultAd()
    {
        print("ADS");
        print("ADS2");
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
        else
        {
            Debug.Log("Ads not ready for default placement");
        }
    }

    // Shows an ad using the "rewardedVideo" Placement ID.
    public void ShowRewardedAd()
    {
        print("ADS");
        print("ADS2");

        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
        else
        {
            Debug.Log(string.Format("Ads not ready for placement '{0}'", "rewardedVideo"));
        }
    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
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

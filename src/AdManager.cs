using System;
using UnityEngine.Advertisements;

/// <summary>
/// Shows rewarded video ads through Unity Ads.
/// </summary>
public static class AdManager
{
    private const string _REWARDED_VIDEO_PLACEMENT = "rewardedVideo";

    /// <summary>
    /// Shows a rewarded ad. onRewarded runs only when the ad played to the end; a skipped or failed
    /// ad, or none ready, gives nothing. Either way the waiting windows (AdWindow) are closed.
    /// </summary>
    public static void ShowRewardedVideoAd(Action onRewarded)
    {
        if (!Advertisement.IsReady(_REWARDED_VIDEO_PLACEMENT))
        {
            EventManager.TriggerEvent(EventName.CLOSE_ALL_WAITING_FOR_EVENT_POPUPS);
            return;
        }

        ShowOptions options = new ShowOptions
        {
            resultCallback = result =>
            {
                EventManager.TriggerEvent(EventName.CLOSE_ALL_WAITING_FOR_EVENT_POPUPS);
                if (result == ShowResult.Finished)
                {
                    onRewarded();
                }
            }
        };
        Advertisement.Show(_REWARDED_VIDEO_PLACEMENT, options);
    }
}

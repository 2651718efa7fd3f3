/*
 * Turns AppLovin event strings into the same music changes and AdManager flag updates that the
 * Google handlers make. Display pauses music. Hiding resumes it, clears AdLoad and starts the next
 * load. Reward approval sets AdReward.
 */
using UnityEngine;

public class ApplovinListener : MonoBehaviour
{

    void onAppLovinEventReceived (string ev)
    {
        // Matching is by substring in this order, so a string holding several tags takes the first
        // matching branch.
        if (ev.Contains("DISPLAYEDREWARDED"))
        {
            GameObject.Find("Canvas").GetComponent<gameController>().MusicOff();
            AdManager.adManager.AdClosed = false;
        }
        else if(ev.Contains("HIDDENREWARDED"))
        {
            GameObject.Find("Canvas").GetComponent<gameController>().MusicOn();
            AdManager.adManager.AdLoad = false;
            AdManager.adManager.AdClosed = true;
            AppLovin.LoadRewardedInterstitial();
        }
        else if(ev.Contains("REWARDAPPROVEDINFO"))
        {
            AdManager.adManager.AdReward = true;
        }
    }
}

/*
 * Keeps one persistent ad controller that loads rewarded video from two networks, Google Mobile
 * Ads and AppLovin, and reports the outcome through three public flags. Start initializes both
 * SDKs and attaches the Google ad's events to the handlers below. Update polls every ten seconds
 * until either network reports a ready ad. ShowRewardedAd prefers the Google ad and falls back to
 * AppLovin. These handlers and ApplovinListener set AdLoad, AdReward and AdClosed, which other
 * scripts read through the static adManager and clear themselves.
 */
using UnityEngine;
using System;
using GoogleMobileAds.Api;

/// <summary>
/// Accepts a type argument and keeps nothing, so marking a method with it adds only metadata.
/// </summary>
public sealed class MonoPInvokeCallbackAttribute : System.Attribute
{
    public MonoPInvokeCallbackAttribute(System.Type type)
    {
    }
}

public class AdManager : MonoBehaviour {

    /// <summary>
    /// The single live instance, set in Awake; other scripts reach the ad flags through it.
    /// </summary>
    public static AdManager adManager;
    /// <summary>
    /// True once either network has a ready ad; Update stops polling while it is set, and closing
    /// an ad clears it.
    /// </summary>
    public bool AdLoad = false;
    /// <summary>
    /// Set when either network grants a reward and left set until a reader clears it, as
    /// adTest.ButtonReward does.
    /// </summary>
    public bool AdReward = false;
    public bool AdClosed = false;
    /// <summary>
    /// Seconds accumulated since the last poll in Update.
    /// </summary>
    float timeView = 0;
    bool loadError = false;
    bool loadLovinError = false;

    private void Awake()
    {
        // The first instance survives scene loads; any later copy destroys itself, so only one set
        // of ad handlers exists.
        if (adManager == null)
        {
            DontDestroyOnLoad(gameObject);
            adManager = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Start () {
        MobileAds.Initialize("ca-app-pub-0000000000000000~0000000000");

        AppLovin.SetSdkKey("YOUR_APPLOVIN_SDK_KEY");
        AppLovin.InitializeSdk();
        // Starts the first AppLovin load at once, so an ad may be ready before the first poll.
        AppLovin.LoadRewardedInterstitial();
        // AppLovin events are delivered by name to a game object called ApplovinListener, whose
        // onAppLovinEventReceived handles them.
        AppLovin.SetUnityAdListener("ApplovinListener");

        // Handlers are attached before the first request, so the result of that load reaches them.
        rewardBasedVideoAd = RewardBasedVideoAd.Instance;
        rewardBasedVideoAd.OnAdLoaded += HandleRewardBasedVideoLoaded;
        rewardBasedVideoAd.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        rewardBasedVideoAd.OnAdStarted += HandleRewardBasedVideoStarted;
        rewardBasedVideoAd.OnAdClosed += HandleRewardBasedVideoClosed;
        rewardBasedVideoAd.OnAdRewarded += HandleRewardBasedVideoRewarded;

        RequestRewardedVideo();
    }

    void Update () {
        timeView += Time.deltaTime;
        // Example: at 60 frames a second the counter reaches 10 after about 600 frames. Both
        // networks are then checked, and any that is not ready is asked to load again. AdLoad
        // becomes true if either one has an ad.
        if (timeView >= 10 && AdLoad == false)
        {
            timeView = 0;

            if (AppLovin.IsIncentInterstitialReady())
            {
                AdLoad = true;
            }
            else
            {
                AppLovin.LoadRewardedInterstitial();
            }

            if (rewardBasedVideoAd.IsLoaded())
            {
                AdLoad = true;
            }
            else
            {
                RequestRewardedVideo();
            }
        }
    }

    private RewardBasedVideoAd rewardBasedVideoAd;
    public void RequestRewardedVideo()
    {
        string adUnitId = "ca-app-pub-0000000000000000/0000000000";
        AdRequest request = new AdRequest.Builder().Build();
        rewardBasedVideoAd.LoadAd(request, adUnitId);
    }

    /// <summary>
    /// If neither network is ready, nothing is shown and only a log line is written.
    /// </summary>
    public void ShowRewardedAd()
    {
        if (rewardBasedVideoAd.IsLoaded())
        {
            rewardBasedVideoAd.Show();
        }
        else
        {
            Debug.Log("Rewarded ad is not ready yet");
            if (AppLovin.IsIncentInterstitialReady())
            {
                AppLovin.ShowRewardedInterstitial();
            }
        }

    }

    public void AppLovinAdShow()
    {
        if (AppLovin.IsIncentInterstitialReady())
        {
            AppLovin.ShowRewardedInterstitial();
        }
    }


    #region Handlers

    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
    }

    /// <summary>
    /// Asks for a new ad right away and records the failure in loadError.
    /// </summary>
    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        RequestRewardedVideo();
        loadError = true;
    }

    /// <summary>
    /// Music is paused through the gameController on the object named Canvas, and AdClosed stays
    /// false while the ad plays.
    /// </summary>
    public void HandleRewardBasedVideoStarted(object sender, System.EventArgs args)
    {
        GameObject.Find("Canvas").GetComponent<gameController>().MusicOff();
        AdClosed = false;
    }

    /// <summary>
    /// Music resumes, a fresh ad is requested, and AdLoad is cleared so Update starts polling
    /// again.
    /// </summary>
    public void HandleRewardBasedVideoClosed(object sender, System.EventArgs args)
    {
        GameObject.Find("Canvas").GetComponent<gameController>().MusicOn();
        RequestRewardedVideo();
        AdLoad = false;
        AdClosed = true;
    }

    /// <summary>
    /// Only sets the flag; granting the reward is left to whatever script reads it.
    /// </summary>
    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        AdReward = true;
    }

    #endregion


    /// <summary>
    /// Detaches the same five handlers that Start attached.
    /// </summary>
    private void ReLoadHandle()
    {
        rewardBasedVideoAd.OnAdLoaded -= HandleRewardBasedVideoLoaded;
        rewardBasedVideoAd.OnAdFailedToLoad -= HandleRewardBasedVideoFailedToLoad;
        rewardBasedVideoAd.OnAdStarted -= HandleRewardBasedVideoStarted;
        rewardBasedVideoAd.OnAdClosed -= HandleRewardBasedVideoClosed;
        rewardBasedVideoAd.OnAdRewarded -= HandleRewardBasedVideoRewarded;
    }
}

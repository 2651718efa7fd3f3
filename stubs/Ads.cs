// Stand-ins for the two ad services, which are not rebuilt here: GoogleMobileAds.Api (the rewarded
// video ad) and AppLovin (the rewarded interstitial). A load makes an ad ready at once; a shown ad
// reports that it started, rewarded the player and closed, and must be loaded again.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) => Debug.Log("MobileAds initialised");
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs { }

    public class Reward : EventArgs { }

    public class RewardBasedVideoAd
    {
        bool loaded;
        public static RewardBasedVideoAd Instance { get; private set; } = new RewardBasedVideoAd();
        public event EventHandler<EventArgs> OnAdLoaded, OnAdStarted, OnAdClosed;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded() => loaded;

        public void Show()
        {
            if (!loaded)
                return;
            loaded = false;
            Debug.Log("Rewarded video ad shown");
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            OnAdRewarded?.Invoke(this, new Reward());
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}

public static class AppLovin
{
    static bool ready;
    static string listener;

    public static void SetSdkKey(string key) { }
    public static void InitializeSdk() { }
    public static void LoadRewardedInterstitial() => ready = true;
    public static void SetUnityAdListener(string gameObjectName) => listener = gameObjectName;
    public static bool IsIncentInterstitialReady() => ready;

    /// <summary>Sends the listener object's onAppLovinEventReceived the events of one shown ad.</summary>
    public static void ShowRewardedInterstitial()
    {
        if (!ready)
            return;
        ready = false;
        Debug.Log("AppLovin rewarded interstitial shown");
        foreach (var ev in new[] { "DISPLAYEDREWARDED", "REWARDAPPROVEDINFO", "HIDDENREWARDED" })
            GameObject.Find(listener).SendMessage("onAppLovinEventReceived", ev);
    }
}

// Ad and purchase services are not rebuilt. Plain stand-ins: no ad is ever loaded or ready here,
// the events exist and the stand-in never raises them; nothing is ever paid.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed, Skipped, Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool isSupported
        {
            get { return false; }
        }

        public static bool isInitialized
        {
            get { return false; }
        }

        /// <summary>
        /// Does nothing, so isInitialized stays false; in Unity Ads it turns true once
        /// initialization succeeds.
        /// </summary>
        public static void Initialize(string gameId, bool testMode)
        {
        }

        public static bool IsReady(string placementId)
        {
            return false;
        }

        public static void Show(string placementId)
        {
        }

        /// <summary>
        /// options is ignored, so resultCallback never runs; Unity Ads calls it with the ShowResult
        /// when the ad ends.
        /// </summary>
        public static void Show(string placementId, ShowOptions options)
        {
        }
    }
}

namespace GoogleMobileAds.Api
{
    public class Reward : EventArgs
    {
        public string Type;
        public double Amount;
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public static class MobileAds
    {
        public static void Initialize(string appId)
        {
        }
    }

    public class InterstitialAd
    {
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
        }

        public bool IsLoaded()
        {
            return false;
        }

        public void Show()
        {
        }

        public void Destroy()
        {
        }
    }

    public class RewardBasedVideoAd
    {
        public static readonly RewardBasedVideoAd Instance = new RewardBasedVideoAd();
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request, string adUnitId)
        {
        }

        public bool IsLoaded()
        {
            return false;
        }

        public void Show()
        {
        }
    }
}

namespace UnityEngine.Purchasing
{
    // The namespace only: no store here, so nothing is ever bought.
    public static class StoreStandIn
    {
    }
}

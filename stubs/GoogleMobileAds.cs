// Stand-in for Google Mobile Ads (GoogleMobileAds.Api): no ad network here, so no ad ever loads.
// Only a test's own call (FillForTest) makes an interstitial or a rewarded video ready; showing it
// then plays nothing, closes the interstitial or rewards the video.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public const string TestDeviceSimulator = "SIMULATOR";

        public class Builder
        {
            public Builder AddTestDevice(string deviceId)
            {
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
    }

    public class Reward : EventArgs
    {
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition
    {
        Bottom
    }

    public class BannerView
    {
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public BannerView(string adUnitId, AdSize size, AdPosition position)
        {
        }

        public void LoadAd(AdRequest request)
        {
        }

        public void Show()
        {
        }
    }

    public class InterstitialAd
    {
        static bool filled;

        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public InterstitialAd(string adUnitId)
        {
        }

        /// <summary>
        /// For tests only: an interstitial is ready until one is shown.
        /// </summary>
        public static void FillForTest()
        {
            filled = true;
        }

        public void LoadAd(AdRequest request)
        {
        }

        public bool IsLoaded()
        {
            return filled;
        }

        public void Show()
        {
            filled = false;
            Console.WriteLine("interstitial shown");
            if (OnAdClosed != null)
                OnAdClosed(this, EventArgs.Empty);
        }
    }

    public class RewardBasedVideoAd
    {
        static readonly RewardBasedVideoAd instance = new RewardBasedVideoAd();
        bool loaded;

        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public static RewardBasedVideoAd Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// For tests only: a rewarded video is ready until it is shown.
        /// </summary>
        public void FillForTest()
        {
            loaded = true;
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            loaded = false;
            Console.WriteLine("rewarded video shown");
            if (OnAdRewarded != null)
                OnAdRewarded(this, new Reward());
        }
    }
}

// Stand-in for the Google Mobile Ads Unity plugin: ads load at once, and showing one prints a
// line and raises the events a real ad would.
using System;
using System.Collections.Generic;

// Loads never fail here, so the OnAdFailedToLoad events exist only for the scripts to subscribe to.
#pragma warning disable CS0067

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        private AdRequest()
        {
        }

        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition
    {
        Top,
        Bottom
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }

        public double Amount { get; set; }
    }

    public class InterstitialAd
    {
        private readonly string adUnitId;
        private bool loaded;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request)
        {
            // The load succeeds at once and raises OnAdLoaded before LoadAd returns, unlike the
            // real plugin, which loads over the network and raises the event later.
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            if (loaded)
            {
                Console.WriteLine("Ad: interstitial " + adUnitId + " shown");
                loaded = false;
                // OnAdClosed fires inside Show, before it returns. With the real plugin it comes
                // only after the user dismisses the ad.
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            }
        }

        public void Destroy()
        {
            loaded = false;
        }
    }

    public class BannerView
    {
        private readonly string adUnitId;
        private bool loaded;

        public BannerView(string adUnitId, AdSize size, AdPosition position)
        {
            this.adUnitId = adUnitId;
        }

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public void LoadAd(AdRequest request)
        {
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public void Show()
        {
            if (loaded)
            {
                Console.WriteLine("Ad: banner " + adUnitId + " shown");
            }
        }

        public void Hide()
        {
        }
    }

    public class RewardBasedVideoAd
    {
        // The reward each ad unit grants when watched; the host fills this. No entry, no reward.
        public static Dictionary<string, Reward> Rewards = new Dictionary<string, Reward>();

        public static RewardBasedVideoAd Instance { get; set; } = new RewardBasedVideoAd();

        private string adUnitId;
        private bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            this.adUnitId = adUnitId ?? "";
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            if (loaded)
            {
                Console.WriteLine("Ad: rewarded video " + adUnitId + " shown");
                loaded = false;
                Reward reward;
                if (Rewards.TryGetValue(adUnitId, out reward))
                {
                    OnAdRewarded?.Invoke(this, reward);
                }
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}

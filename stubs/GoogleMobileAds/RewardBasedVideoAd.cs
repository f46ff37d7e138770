// Stand-in for the Google Mobile Ads SDK: the shared rewarded video, which rewards every full view.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class RewardBasedVideoAd
    {
        private static RewardBasedVideoAd instance;

        private string unitId;
        private bool loaded;

        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdFailedToLoad;

        private RewardBasedVideoAd()
        {
        }

        public static RewardBasedVideoAd Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new RewardBasedVideoAd();
                }
                return instance;
            }
        }

        /// <summary>Drops the shared instance, so the next one has no handlers and no ad.</summary>
        internal static void Reset()
        {
            instance = null;
        }

        public void LoadAd(AdRequest request, string unitId)
        {
            this.unitId = unitId;
            loaded = true;
            Host.Log.Add("Ad loaded " + unitId);
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        /// <summary>Shows the video if it is loaded: unloads it, then rewards, then closes.</summary>
        public void Show()
        {
            if (!loaded)
            {
                return;
            }
            Host.Log.Add("Ad shown rewarded " + unitId);
            loaded = false;
            if (OnAdRewarded != null)
            {
                OnAdRewarded(this, new Reward { Type = "reward", Amount = 1 });
            }
            if (OnAdClosed != null)
            {
                OnAdClosed(this, EventArgs.Empty);
            }
        }
    }
}

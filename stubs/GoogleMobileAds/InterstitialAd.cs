// Stand-in for the Google Mobile Ads SDK: an interstitial ad, loaded and shown through Host.Log.
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
        private readonly string unitId;
        private bool loaded;

        public InterstitialAd(string unitId)
        {
            this.unitId = unitId;
        }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
            Host.Log.Add("Ad loaded " + unitId);
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        /// <summary>Shows the ad if it is loaded; it must be loaded again afterwards.</summary>
        public void Show()
        {
            if (!loaded)
            {
                return;
            }
            Host.Log.Add("Ad shown interstitial " + unitId);
            loaded = false;
        }

        /// <summary>Releases the ad; it can no longer be shown.</summary>
        public void Destroy()
        {
            loaded = false;
        }
    }
}

/*
 * Keeps a single ad manager alive across scene loads and serves AdMob interstitials and rewarded
 * videos. Three seconds after start it reads the stored "isDaldador" flag, chooses one of two sets
 * of ad unit strings, then requests both ad kinds. Each Show method records which reward is
 * pending and the panel to notify, and the rewarded and closed handlers use that shared state to
 * call the right panel before requesting the next video. Interstitials are spaced by a static
 * next-allowed time in whole seconds since startup.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;

public class AdsManagerScript : MonoBehaviour
{
    
    public enum Rewarded
    {
        level, rez, boost
    }
    /// <summary>
    /// Set by ShowRewardedUnlock, ShowRez or ShowBoost before a video plays; the reward and close
    /// handlers read it to decide which stored panel to call.
    /// </summary>
    Rewarded currRewarded;
    /// <summary>
    /// Earliest whole second since startup at which another interstitial may show; it starts at 0
    /// and ShowAd moves it forward after each show.
    /// </summary>
    static int startTime;
    /// <summary>
    /// Static, so it is shared by every copy; it makes only the first instance persist.
    /// </summary>
    static bool exist = false;
    GameSettingsScript settings;
    string unityAds;

    void Awake()
    {
        // Any later copy destroys itself and returns before touching shared state.
        if (!exist)
        {
            exist = true;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            DestroyImmediate(gameObject);
            return;
        }

        System.GC.Collect();

        // Replaces the field's initial value of 4, so interstitials are at least 60 seconds apart:
        // one shown at 100 s sets startTime to 160, and the next is allowed only once the
        // whole-second time exceeds 160.
        time_between_two_ads = 60;
    }

    void Start()
    {
        // Delayed 3 seconds so the partner-device check can store "isDaldador" before ad units are
        // chosen.
        Invoke("DefineDaldador", 3);
    }

    /// <summary>
    /// Sets the ad unit strings and the daldador flag from the stored value, then loads ads.
    /// </summary>
    void DefineDaldador()
    {
        if (PlayerPrefs.GetInt("isDaldador", 0) == 1)
        {
            daldador = true;
            unityAds = DALDADOR_UNITY_ADS;
            rewardedString = DALDADOR_REWARDED;
            print("daldador");
        }
        else
        {
            rewardedString = ZENVATRA_REWARDED;
            daldador = false;
            unityAds = ZENVATRA_UNITY_ADS;
            print("pas daldador");
        }
        // Must follow the assignments above, because RequestRewardBasedVideo reads rewardedString
        // and reloadAds reads daldador.
        reloadAds();
    }

    static string ZENVATRA_ADMOB = "YOUR_ADMOB_INTERSTITIAL_ID";
    static string DALDADOR_ADMOB = "YOUR_ADMOB_PARTNER_AD_UNIT_ID";

    static string ZENVATRA_REWARDED = "YOUR_ADMOB_REWARDED_ID";
    static string DALDADOR_REWARDED = "YOUR_ADMOB_PARTNER_AD_UNIT_ID";

    static string ZENVATRA_UNITY_ADS = "video";
    static string DALDADOR_UNITY_ADS = "daldadorPlacement";

    /// <summary>
    /// Stays empty until DefineDaldador runs.
    /// </summary>
    string rewardedString = string.Empty;

    private GoogleMobileAds.Api.InterstitialAd interstitial;

    bool daldador = false;

    GoogleMobileAds.Api.RewardBasedVideoAd rewardBasedVideo;
    /// <summary>
    /// The rewarded video object is the shared RewardBasedVideoAd.Instance, so handlers are
    /// attached only once; attaching them on every request would run each handler several times per
    /// event.
    /// </summary>
    private bool rewardBasedEventHandlersSet = false;

    int time_between_two_ads = 4;

    UnlockLevelScript unlockLevel;

    PanelRezScript panelRez;

    PanelBoostScript panelBoost;

    void reloadAds()
    {
        // When this returns, no ad is ever requested, so interstitial and rewardBasedVideo stay
        // null, IsRewardedReady returns false and the Show methods do nothing.
        if (LanguageScript.chinese)
            return;
        
        RequestRewardBasedVideo();
        if (daldador)
        {
            RequestInterstitial(DALDADOR_ADMOB);
        }
        else {
            RequestInterstitial(ZENVATRA_ADMOB);
        }
    }

    private void RequestInterstitial(string adUnitId)
    {
        // Destroys the previous interstitial before replacing it, so each reload leaves one
        // instance.
        if (interstitial != null) interstitial.Destroy();
        interstitial = new InterstitialAd(adUnitId);

        AdRequest request = new AdRequest.Builder().Build();
        interstitial.LoadAd(request);
    }

    private void RequestRewardBasedVideo()
    {

        string adUnitId = rewardedString;
        // Re-fetching the shared instance restores the reference that the Show methods and the
        // failure handler set to null.
        rewardBasedVideo = RewardBasedVideoAd.Instance;

        AdRequest request = new AdRequest.Builder().Build();
        rewardBasedVideo.LoadAd(request, adUnitId);

        if (!rewardBasedEventHandlersSet)
        {
            rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
            rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
            rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
            rewardBasedEventHandlersSet = true;
        }
    }

    /// <summary>
    /// Grants the reward to whichever panel the latest Show call stored, then starts loading the
    /// next video.
    /// </summary>
    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        
        if (currRewarded == Rewarded.level)
            unlockLevel.ForceBuy();

        if (currRewarded == Rewarded.rez)
            panelRez.ForceRez();

		if (currRewarded == Rewarded.boost)
			panelBoost.RewardBoost ();

        RequestRewardBasedVideo();
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, EventArgs args)
    {
        // The request that follows reassigns the reference at once, so a failed load is retried
        // immediately.
        rewardBasedVideo = null;
        RequestRewardBasedVideo();
    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        // Only a level unlock reacts to the video being closed; closing after a rez or boost just
        // reloads.
        if (currRewarded == Rewarded.level)
            unlockLevel.Close();
        
        RequestRewardBasedVideo();
    }

    public bool IsRewardedReady()
    {
        
        if (rewardBasedVideo == null)
            return false;
        
        return rewardBasedVideo.IsLoaded();
    }

    

    /// <summary>
    /// Does nothing when there is no video reference or none is loaded, though currRewarded is set
    /// even when nothing is loaded.
    /// </summary>
    public void ShowRewardedUnlock(UnlockLevelScript unlock)
    {
        if (rewardBasedVideo == null)
            return;

        currRewarded = Rewarded.level;

        if (rewardBasedVideo.IsLoaded())
        {
            unlockLevel = unlock;
            rewardBasedVideo.Show();
            // Clears the reference and asks for a new load, which re-fetches the shared instance.
            rewardBasedVideo = null;
            RequestRewardBasedVideo();
        }

    }

    public void ShowRez(PanelRezScript rez)
    {
        if (rewardBasedVideo == null)
            return;

        currRewarded = Rewarded.rez;

        if (rewardBasedVideo.IsLoaded())
        {
            panelRez = rez;
            rewardBasedVideo.Show();
            rewardBasedVideo = null;
            RequestRewardBasedVideo();
        }
    }

    public void ShowBoost(PanelBoostScript boost)
    {
        if (rewardBasedVideo == null)
            return;

        currRewarded = Rewarded.boost;

        if (rewardBasedVideo.IsLoaded())
        {
            panelBoost = boost;
            rewardBasedVideo.Show();
            rewardBasedVideo = null;
            RequestRewardBasedVideo();
        }
    }

    public void ShowAd()
    {
        // A stored value of 42 under this key turns interstitials off completely.
        if (PlayerPrefs.GetInt("deviceSystemXY", 0) == 42)
            return;

        // Both checks use truncated seconds; with startTime at 0, the first interstitial is
        // possible from 2 s onward.
        if (startTime < (int)Time.realtimeSinceStartup && (int)Time.realtimeSinceStartup > 1)
        {
            if (interstitial != null && interstitial.IsLoaded())
            {
                interstitial.Show();
                startTime = (int)Time.realtimeSinceStartup + time_between_two_ads;
                // Besides loading a new interstitial, reloadAds also requests the rewarded video
                // again.
                reloadAds();
            }
        }
    }
}

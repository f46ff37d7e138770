/*
 * Runs the shop's daily promo timing and the gold-for-diamond purchases. A promo start time is
 * saved in PlayerPrefs as a DateTime binary and defaults to the next local midnight. At Start, a
 * start time that has passed turns the promo on once and pushes the time to the following
 * midnight, which then marks when the promo ends. The time is written on pause, on quit and when
 * the promo begins. buyGold trades diamonds for gold in three fixed tiers and sends the player to
 * the gem shop when they are short.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PanelShopScript : MonoBehaviour
{
    public static bool promoOn = false;
    GameSettingsScript settings;
    public MenuManagerScript menuManager;
    public RectTransform allGO;
    public GameObject promoGO;
    public GameObject promoOnglet;

    public RectTransform contentShop;
    public Text textAds;

    DateTime promoStart;

    void Awake()
    {
        settings = GameObject.Find("GameSettings").GetComponent<GameSettingsScript>();
        DefineTime();
    }

    void Start()
    {
        TimeSpan timeLeft = promoStart - UnbiasedTime.Instance.Now();
        if(timeLeft.TotalSeconds < 0 && PlayerPrefs.GetInt("promoShowed", 0) == 0)//it means the countdown is over, let's start the promo
        {
            ActivatePromo();
            PlayerPrefs.SetInt("promoShowed", 1);
            DurationPromo();
        }

        // While promoShowed is 1, the saved time is the promo's end, so a launch before it reopens
        // the promo and a launch after it shows none.
        if (timeLeft.TotalSeconds > 0 && PlayerPrefs.GetInt("promoShowed", 0) == 1)
        {
            ActivatePromo();
        }

        textAds.text = "+ " + LanguageScript.get_string(121);
    }

    void DefineTime()
    {
        // These offsets reach the next local midnight: at 22:15:30 they are 1 h, 44 min and 30 s.
        // The result is used only when no time has been saved, so until a pause or quit saves it,
        // each launch computes it again.
        int hDiff = 24 - DateTime.Now.Hour - 1;
        int minDiff = 60 - DateTime.Now.Minute - 1;
        int secDiff = 60 - DateTime.Now.Second;
        
        promoStart = ReadTimestamp("promoStart", UnbiasedTime.Instance.Now().AddHours(hDiff).AddMinutes(minDiff).AddSeconds(secDiff));
    }

    void DurationPromo()
    {
        // Deleting the key first makes ReadTimestamp fall back to the fresh next-midnight value
        // instead of the old start time.
        PlayerPrefs.DeleteKey("promoStart");
        int hDiff = 24 - DateTime.Now.Hour - 1;
        int minDiff = 60 - DateTime.Now.Minute - 1;
        int secDiff = 60 - DateTime.Now.Second;
        promoStart = ReadTimestamp("promoStart", UnbiasedTime.Instance.Now().AddHours(hDiff).AddMinutes(minDiff).AddSeconds(secDiff));
        WriteTimestamp("promoStart", promoStart);
    }

    private void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            WriteTimestamp("promoStart", promoStart);
        }
        else
        {
        }
    }

    private void OnApplicationQuit()
    {
        WriteTimestamp("promoStart", promoStart);
    }

    public void HideOnglet()
    {
        PlayerPrefs.SetInt("hideOngletPromo", 1);
        promoOnglet.SetActive(false);
    }

    public void ActivatePromo()
    {
        // promoOn is static, so once set it stays true for the rest of the session.
        promoOn = true;
        if (PlayerPrefs.GetInt("hideOngletPromo", 0) == 0)
        {
            promoOnglet.SetActive(true);
        }
        contentShop.sizeDelta = new Vector2(1920, 3123);
        allGO.anchoredPosition = new Vector2(0, -461);
        promoGO.SetActive(true);
    }

    /// <summary>
    /// Only 500, 5000 and 50000 are handled, costing 10, 80 and 700 diamonds; any other value does
    /// nothing.
    /// </summary>
    public void buyGold(int value)
    {
        if (value == 500)
        {
            if (settings.MyDiamond >= 10)
            {
                settings.MyDiamond -= 10;
                settings.MyGold += 500;
                Firebase.Analytics.Parameter[] LaunchParameters2 = {
                    new Firebase.Analytics.Parameter("from", "gold")
                };
                if (!LanguageScript.chinese) Firebase.Analytics.FirebaseAnalytics.LogEvent("emerald_gold_low", LaunchParameters2);
            }
            else
            {
                menuManager.GoShopGems();
            }

        }


        if (value == 5000)
        {
            if (settings.MyDiamond >= 80)
            {
                settings.MyDiamond -= 80;
                settings.MyGold += 5000;
                Firebase.Analytics.Parameter[] LaunchParameters2 = {
                    new Firebase.Analytics.Parameter("from", "gold")
                };
                if (!LanguageScript.chinese) Firebase.Analytics.FirebaseAnalytics.LogEvent("emerald_gold_medium", LaunchParameters2);
            }
            else
            {
                menuManager.GoShopGems();
            }

        }


        if (value == 50000)
        {
            if (settings.MyDiamond >= 700)
            {
                settings.MyDiamond -= 700;
                settings.MyGold += 50000;
                Firebase.Analytics.Parameter[] LaunchParameters2 = {
                    new Firebase.Analytics.Parameter("from", "gold")
                };
                if (!LanguageScript.chinese) Firebase.Analytics.FirebaseAnalytics.LogEvent("emerald_gold_high", LaunchParameters2);
            }
            else
            {
                menuManager.GoShopGems();
            }

        }

    }



    DateTime ReadTimestamp(string key, DateTime defaultValue)
    {
        // A missing key reads as "0" and returns the default; a stored string that is not an
        // integer makes Convert.ToInt64 throw FormatException.
        Int64 binary = Convert.ToInt64(PlayerPrefs.GetString(key, "0"));
        if (binary == 0)
            return defaultValue;
        return DateTime.FromBinary(binary);
    }

    void WriteTimestamp(string key, DateTime time)
    {
        PlayerPrefs.SetString(key, time.ToBinary().ToString());
    }

}

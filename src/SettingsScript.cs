/*
 * Runs the settings screen. Awake reads the stored frame-rate, mute and notification preferences
 * and applies them to the engine and to the toggle images and labels. Each Toggle method flips one
 * of those private flags, saves it back to PlayerPrefs and reapplies it. It then logs a Firebase
 * Analytics event unless LanguageScript.chinese is set. In all three toggles, string 85 goes with
 * a white tint and string 86 with redColor. The other public methods open external pages, the mail
 * composer or the native share sheet, and Refresh chooses which ads elements are visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsScript : MonoBehaviour
{
    public UnityEngine.UI.Image toggleFps;
    public UnityEngine.UI.Image toggleSound;
    public UnityEngine.UI.Image toggleNotif;
    public UnityEngine.UI.Text textSounds;
    public UnityEngine.UI.Text textBattery;
    public UnityEngine.UI.Text textNotif;
    public GameObject[] adsElement;
    public NotificationScript notificationsScript;
    public Color redColor;
    /// <summary>
    /// True while the 30 fps limit is on. It mirrors the stored "30fps" key, where 0 means 30 fps
    /// and the default 1 means 60 fps.
    /// </summary>
    private bool is30fps;
    /// <summary>
    /// True while audio is paused. The stored "mute" key is inverted: 0 means muted and the default
    /// 1 means sound on.
    /// </summary>
    private bool isMute;

    /// <summary>
    /// Mirrors "notifSetting", where 1 (the default) means enabled. Awake always overwrites this
    /// initial value.
    /// </summary>
    private bool notifications = true;

    private void Awake()
    {
        // A missing "30fps" key reads as 1, so a fresh install runs at 60 fps.
        if (PlayerPrefs.GetInt("30fps", 1) == 0)
        {
            Application.targetFrameRate = 30;
            toggleFps.color = Color.white;
            textBattery.text = LanguageScript.get_string(85);
            is30fps = true;
        }
        else
        {
            is30fps = false;
            if (toggleFps)
                toggleFps.color = redColor;
            textBattery.text = LanguageScript.get_string(86);
            Application.targetFrameRate = 60;
        }
        // A missing "mute" key reads as 1, so sound starts unpaused. AudioListener.pause silences
        // playback globally rather than per source.
        if (PlayerPrefs.GetInt("mute", 1) == 0)
        {
            toggleSound.color = redColor;
            isMute = true;
            textSounds.text = LanguageScript.get_string(86);
            AudioListener.pause = true;
        }
        else
        {
            isMute = false;
            if (toggleSound)
                toggleSound.color = Color.white;
            textSounds.text = LanguageScript.get_string(85);
            AudioListener.pause = false;
        }
        if (PlayerPrefs.GetInt("notifSetting", 1) == 1)
        {
            notifications = true;
            textNotif.text = LanguageScript.get_string(85);
            toggleNotif.color = Color.white;
        }
        else
        {
            notifications = false;
            textNotif.text = LanguageScript.get_string(86);
            toggleNotif.color = redColor;
        }
    }

    // Use this for initialization
    private void Start()
    {
        // Refresh is public so it can be run again later; here it sets the ads elements once at
        // startup.
        Refresh();
    }

    public void Refresh()
    {
        // When the stored deviceSystemXY value is 42, only the second element is shown. Otherwise
        // the first is shown and the second hidden, and the third keeps its current state.
        // adsElement therefore needs at least two entries, and three when the value is 42.
        if (PlayerPrefs.GetInt("deviceSystemXY", 0) == 42)
        {
            adsElement[0].SetActive(false);
            adsElement[1].SetActive(true);
            adsElement[2].SetActive(false);
        }
        else
        {
            adsElement[0].SetActive(true);
            adsElement[1].SetActive(false);
        }
    }

    public void ToggleFps()
    {
        // Each branch sets the flag, tint, stored key, frame rate and label together so they stay
        // in step. The event records "on" when switching to 30 fps.
        if (!is30fps)
        {
            is30fps = true;
            toggleFps.color = Color.white;
            PlayerPrefs.SetInt("30fps", 0);
            Application.targetFrameRate = 30;
            textBattery.text = LanguageScript.get_string(85);
            Firebase.Analytics.Parameter[] toggleOption = {
                    new Firebase.Analytics.Parameter("fps", "on")
                };
            if (!LanguageScript.chinese)
            {
                Firebase.Analytics.FirebaseAnalytics.LogEvent("ToggleOption", toggleOption);
            }
        }
        else
        {
            is30fps = false;
            toggleFps.color = redColor;
            PlayerPrefs.SetInt("30fps", 1);
            Application.targetFrameRate = 60;
            textBattery.text = LanguageScript.get_string(86);
            Firebase.Analytics.Parameter[] toggleOption = {
                    new Firebase.Analytics.Parameter("fps", "off")
                };
            if (!LanguageScript.chinese)
            {
                Firebase.Analytics.FirebaseAnalytics.LogEvent("ToggleOption", toggleOption);
            }
        }
    }

    public void ToggleNotif()
    {
        // Turning on writes 1 and schedules notifications through AllNotif and LifeNotifications.
        // Turning off writes 0 and calls CancelALL, so notificationsScript must be assigned either
        // way.
        if (!notifications)
        {
            notifications = true;
            textNotif.text = LanguageScript.get_string(85);
            toggleNotif.color = Color.white;
            PlayerPrefs.SetInt("notifSetting", 1);
            notificationsScript.AllNotif();
            notificationsScript.LifeNotifications();
            Firebase.Analytics.Parameter[] toggleOption = {
                    new Firebase.Analytics.Parameter("notifications", "on")
                };
            if (!LanguageScript.chinese)
            {
                Firebase.Analytics.FirebaseAnalytics.LogEvent("ToggleOption", toggleOption);
            }
        }
        else
        {
            notifications = false;
            textNotif.text = LanguageScript.get_string(86);

            toggleNotif.color = redColor;
            PlayerPrefs.SetInt("notifSetting", 0);
            notificationsScript.CancelALL();
            Firebase.Analytics.Parameter[] toggleOption = {
                    new Firebase.Analytics.Parameter("notifications", "off")
                };
            if (!LanguageScript.chinese)
            {
                Firebase.Analytics.FirebaseAnalytics.LogEvent("ToggleOption", toggleOption);
            }
        }
    }

    public void Rate()
    {
        // Opens the store page first, then logs a Rate_option event behind the same language
        // check.
        Application.OpenURL("market://details?id=com.zenvatragames.lilkraken");
        Firebase.Analytics.Parameter[] toggleOption = {
                    new Firebase.Analytics.Parameter("rate", "go")
                };
        if (!LanguageScript.chinese)
        {
            Firebase.Analytics.FirebaseAnalytics.LogEvent("Rate_option", toggleOption);
        }
    }

    public void Facebook()
    {
        Application.OpenURL("https://www.facebook.com/examplestudiogame");
    }

    public void ToggleSounds()
    {
        // Muting writes 0 to "mute", matching the inverted encoding that Awake reads. The event
        // value is "off" when muting.
        if (!isMute)
        {
            isMute = true;
            toggleSound.color = redColor;
            PlayerPrefs.SetInt("mute", 0);
            AudioListener.pause = true;
            textSounds.text = LanguageScript.get_string(86);
            Firebase.Analytics.Parameter[] toggleOption = {
                    new Firebase.Analytics.Parameter("sounds", "off")
                };
            if (!LanguageScript.chinese)
            {
                Firebase.Analytics.FirebaseAnalytics.LogEvent("ToggleOption", toggleOption);
            }
        }
        else
        {
            isMute = false;
            toggleSound.color = Color.white;
            PlayerPrefs.SetInt("mute", 1);
            AudioListener.pause = false;
            textSounds.text = LanguageScript.get_string(85);
            Firebase.Analytics.Parameter[] toggleOption = {
                    new Firebase.Analytics.Parameter("sounds", "on")
                };
            if (!LanguageScript.chinese)
            {
                Firebase.Analytics.FirebaseAnalytics.LogEvent("ToggleOption", toggleOption);
            }
        }
    }

    public void SendEmail()
    {
        // Opens the native mail composer addressed to a fixed contact, with an empty subject and
        // body.
        Prime31.EtceteraAndroid.showEmailComposer("contact@game.example", string.Empty, string.Empty, true);
    }

    public void OpenPrivacy()
    {
        Application.OpenURL("http://studio.example/privacy_policy.html");
    }

    public void Share()
    {
        // The event is logged before the share sheet opens. The shared text is localized string
        // 123 followed by the store link, with strings 145 and 74 passed as the other two
        // arguments.
        Firebase.Analytics.Parameter[] shareOption = {
                    new Firebase.Analytics.Parameter("from", "settings")
                };
        if (!LanguageScript.chinese)
        {
            Firebase.Analytics.FirebaseAnalytics.LogEvent("Share", shareOption);
        }

        Prime31.EtceteraAndroid.shareWithNativeShareIntent(LanguageScript.GetLowerString(123) + " https://play.google.com/store/apps/details?id=com.zenvatragames.lilkraken", LanguageScript.GetLowerString(145), LanguageScript.GetLowerString(74));
    }
}

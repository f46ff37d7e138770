/*
 * Runs the out-of-lives panel. It offers 10 lives for 12 diamonds from the shared
 * GameSettingsScript, or opens the gems panel when the player has too few. Open logs an analytics
 * event unless LanguageScript.chinese is set, restarts the countdown text and colors the price red
 * below 12 diamonds. GoMenu goes to scene 0 after a short delay.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PanelNoLifeScript : MonoBehaviour
{
    public Text timer;
    public Text priceButton;
    public GameObject mainGO;
    public Color colorRed;
    public GameObject loadingGO;
    public PanelGemsScript panelGems;
    GameSettingsScript settings;
    string fake = "14:";
    int pos = 59;
    void Awake()
    {
        settings = GameObject.Find("GameSettings").GetComponent<GameSettingsScript>();
    }
    void Start()
    {
        
    }

    public void Open()
    {
        Firebase.Analytics.Parameter[] LaunchParameters = {
            new Firebase.Analytics.Parameter("level", LevelDataScript.idlevel)
        };

        if (!LanguageScript.chinese) Firebase.Analytics.FirebaseAnalytics.LogEvent("EmptyLife", LaunchParameters);

        // Stopping by name first keeps a second Open from running two countdown chains side by
        // side.
        StopCoroutine("fakeTimer");
        StartCoroutine("fakeTimer");
        pos = 59;
        if (settings.MyDiamond < 12)
        {
            priceButton.color = colorRed;
        }
        else
        {
            priceButton.color = Color.white;
        }
        mainGO.SetActive(true);
    }

    public void BuyLife()
    {

        if (settings.MyDiamond >= 12)
        {
            settings.MyDiamond -= 12;
            settings.MyLife += 10;
            mainGO.SetActive(false);
            
            Firebase.Analytics.Parameter[] LaunchParameters = {
                new Firebase.Analytics.Parameter("from", "game")
            };
            if (!LanguageScript.chinese) Firebase.Analytics.FirebaseAnalytics.LogEvent("emerald_life", LaunchParameters);
            
        }
        else
        {
            panelGems.Show();
        }


    }

    public void GoMenu()
    {
        // Invoke runs on scaled time, so with timeScale at 0 LateMenu would never fire.
        Time.timeScale = 1;
        loadingGO.SetActive(true);
        Invoke("LateMenu", 0.1f);
    }

    public void LateMenu()
    {
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// Each run waits a second, shows the current value, counts down and starts itself again; after
    /// Open the text reads 14:59, then 14:58, on down to 14:0, then wraps back to 59.
    /// </summary>
    System.Collections.IEnumerator fakeTimer()
    {
        yield return new WaitForSeconds(1);
        timer.text = fake + pos;
        pos -= 1;
        if (pos < 0) pos = 59;
        StartCoroutine("fakeTimer");
    }


}

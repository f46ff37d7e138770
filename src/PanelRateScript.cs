/*
 * Asks the player to rate the game. Show pops the panel up and sets the "rateLater" pref to 0, and
 * Later sets it to 1. Rate also opens the game's store page through Application.OpenURL. Rate,
 * Later and Close each log their own analytics event, skipped when LanguageScript.chinese is set,
 * and hide the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelRateScript : MonoBehaviour {

    public GameObject mainGO;
    public Text description;
    
    Animator myAnimator;

	void Awake () {
        myAnimator = mainGO.GetComponent<Animator>();
	}
	
	void Start () {
        description.text = LanguageScript.get_string(126);
        // Later is tied to the static OnEscape event, so Escape triggers it even while this panel
        // is hidden; OnDestroy unsubscribes because a static event would otherwise keep calling
        // into a destroyed component.
        PanelManagerScript.OnEscape += Later;
    }

    private void OnDestroy()
    {
        PanelManagerScript.OnEscape -= Later;
    }

    public void Show()
    {
        myAnimator.Play("popUpPanelUpgrade", 0, 0);
        mainGO.SetActive(true);
        PlayerPrefs.SetInt("rateLater", 0);
    }

    public void Rate()
    {
        Application.OpenURL("market://details?id=com.velvador.lilkraken");
        Firebase.Analytics.Parameter[] LaunchParameters = {
            new Firebase.Analytics.Parameter("rate", "go")
        };
        if(!LanguageScript.chinese)Firebase.Analytics.FirebaseAnalytics.LogEvent("Rate_panelRate", LaunchParameters);
        mainGO.SetActive(false);
    }

    public void Later()
    {
        PlayerPrefs.SetInt("rateLater", 1);
        Firebase.Analytics.Parameter[] LaunchParameters = {
            new Firebase.Analytics.Parameter("rate", "go")
        };
        if(!LanguageScript.chinese) Firebase.Analytics.FirebaseAnalytics.LogEvent("Rate_later", LaunchParameters);
        mainGO.SetActive(false);
    }

    public void Close()
    {
        Firebase.Analytics.Parameter[] LaunchParameters = {
            new Firebase.Analytics.Parameter("rate", "go")
        };
        if(!LanguageScript.chinese) Firebase.Analytics.FirebaseAnalytics.LogEvent("Rate_never", LaunchParameters);
        mainGO.SetActive(false);
    }

    public void CloseAppli()
    {
        Application.Quit();
    }
}

/*
 * In challenge mode only, shows a pop-up at scene start listing three timer values for the current
 * level, each followed by a lowercased LanguageScript string.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelChallengeGameScript : MonoBehaviour {
    public Text[] values;

    public GameObject mainGO;
    Animator myAnimator;

    ChallengeReferenceScript challengeReference;
    GameSettingsScript settings;

    void Awake(){
        myAnimator = mainGO.GetComponent<Animator>();
        challengeReference = GameObject.Find("MedalReference").GetComponent<ChallengeReferenceScript>();
        settings = GameObject.Find("GameSettings").GetComponent<GameSettingsScript>();
    }
    // Start is called before the first frame update
    void Start(){
        if(settings.challenge){
            // GetTimer is called once per line with the same level id, and elements 0 to 2 of its
            // result fill the three texts in order.
            values[0].text = challengeReference.GetTimer(LevelDataScript.idlevel)[0] + LanguageScript.GetLowerString(36);
            values[1].text = challengeReference.GetTimer(LevelDataScript.idlevel)[1] + LanguageScript.GetLowerString(36);
            values[2].text = challengeReference.GetTimer(LevelDataScript.idlevel)[2] + LanguageScript.GetLowerString(36);
            Show();
        }
    }
    public void Show(){
        mainGO.SetActive(true);
        // Restarts the pop-up animation from its first frame.
        myAnimator.Play("popUpPanelUpgrade",0,0f);
    }
    public void Close(){
        mainGO.SetActive(false);
    }
}

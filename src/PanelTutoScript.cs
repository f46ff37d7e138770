/*
 * Walks a first-time player through the opening tutorial in steps: a welcome, a move prompt, a
 * jump prompt, a closing message, then done. NextStep schedules Late three seconds later, and Late
 * moves to the next step. Late also swaps the joystick and touchpad listeners, so the player's own
 * first move or touch triggers the following NextStep. Once "tutoFinish" is set, the component
 * disables itself on Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelTutoScript : MonoBehaviour {
    public enum steps
    {
        welcome, joystick, jump, well, done
    }

    public GameObject mainGO;
    public ETCJoystick joystick;
    public ETCTouchPad jump;
    public Text valueText;
    public GameObject[] value;
    public GameObject boostButton;
    public GameObject[] bernards;

    Animator myAnim;

    bool joystickStep = false;
    bool jumpStep = false;

    public steps currSteps = steps.welcome;

	void Awake () {

        if (PlayerPrefs.GetInt("tutoFinish", 0) == 1)
        {
            if(LevelDataScript.idlevel == 1)
            {
                for(int i=0; i < bernards.Length; i++)
                {
                    bernards[i].SetActive(false);
                }
                GameObject.Find("TutoArea").SetActive(false);
            }
            gameObject.SetActive(false);
            return;
        }

        Application.targetFrameRate = 60;
        Firebase.Analytics.Parameter[] LaunchParameters = {
            new Firebase.Analytics.Parameter("tuto", "start")
        };
        if(!LanguageScript.chinese) Firebase.Analytics.FirebaseAnalytics.LogEvent("LaunchTuto", LaunchParameters);
        
    	boostButton.SetActive(false);
        valueText.text = LanguageScript.get_string(99);
        myAnim = mainGO.GetComponent<Animator>();
        NextStep();
    }

    public void NextStep()
    {
        // onMove fires on every joystick move, so these flags let only the first call in the
        // joystick and jump steps schedule Late; later calls return before Invoke.
        if (currSteps == steps.joystick && joystickStep) return;
        if (currSteps == steps.joystick && !joystickStep) joystickStep = true;
        if (currSteps == steps.jump && jumpStep) return;
        if (currSteps == steps.jump && !jumpStep) jumpStep = true;
        Invoke("Late", 3f);
    }

    public void Late()
    {
        if(currSteps == steps.welcome)
        {
            valueText.text = LanguageScript.get_string(100);
            joystick.onMove.AddListener((Vector2 a) => { NextStep(); });
            currSteps = steps.joystick;
            myAnim.Play("popUpPanelUpgrade", 0, 0);
            value[0].SetActive(true);
        }
        else if(currSteps == steps.joystick)
        {
            // RemoveAllListeners clears every listener on the event, not only the one added at the
            // welcome step.
            joystick.onMove.RemoveAllListeners();

            jump.onTouchStart.AddListener(() => { NextStep(); });
            valueText.text = LanguageScript.get_string(101);
            currSteps = steps.jump;
            myAnim.Play("popUpPanelUpgrade", 0, 0);
            value[0].SetActive(false);
            value[1].SetActive(true);
            
        }
        else if(currSteps == steps.jump)
        {
            jump.onTouchStart.RemoveAllListeners();
            valueText.text = LanguageScript.get_string(107);
            currSteps = steps.well;
            myAnim.Play("popUpPanelUpgrade", 0, 0);
            // The ending runs without input: NextStep after 3.2 s, then Late 3 s after that, so
            // the done step and the saved "tutoFinish" come about 6.2 s after the closing text.
            Invoke("NextStep", 3.2f);
            value[1].SetActive(false);
        }
        else if (currSteps == steps.well)
        {
            currSteps = steps.done;
            PlayerPrefs.SetInt("tutoFinish", 1);
            myAnim.Play("moveTop", 0, 0);
        }

    }
}

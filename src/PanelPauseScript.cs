/*
 * Runs the in-level pause panel. Escape or Show freezes play by setting Time.timeScale to 0,
 * pausing LevelDataScript and showing the boost, and Close reverses them. Start fills the three
 * medal times for the level; in challenge mode it uses the challenge times instead and hides the
 * missions block. Each Show refreshes the three mission lines. PanelManagerScript.open is the
 * shared flag that marks a panel as up, and Replay and GoMenu restart the level or load scene 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PanelPauseScript : MonoBehaviour {

    public GameObject mainGO;
    public Text[] timeSec;
    public Text[] missionsStr;
    public Image[] stars;
    public GameObject loadingGO;
    public GameObject missionsGO;
    public PanelRezScript panelRez;

    MedalReferenceScript medalReference;
    MissionsLevelScript missions;


    Animator myAnimator;
    MissionsDataScript missionsData;
    LevelDataScript levelData;
    BoostScript boostScript;
    GameSettingsScript settings;
    ChallengeReferenceScript challengeReference;
    PlayerController playerController;

	// Use this for initialization
	void Awake () {
        medalReference = GameObject.Find("MedalReference").GetComponent<MedalReferenceScript>();
        missionsData = GameObject.Find("MissionsData").GetComponent<MissionsDataScript>();
        challengeReference = GameObject.Find("MedalReference").GetComponent<ChallengeReferenceScript>();
        missions = GameObject.Find("Missions").GetComponent<MissionsLevelScript>();
        levelData = GameObject.Find("LevelData").GetComponent<LevelDataScript>();
        boostScript = GameObject.Find("Boost").GetComponent<BoostScript>();
        settings =  GameObject.Find("GameSettings").GetComponent<GameSettingsScript>();
        myAnimator = mainGO.GetComponent<Animator>();
        playerController = GameObject.Find("Voulpy").GetComponent<PlayerController>();
    }
	
	void Start () {
        timeSec[0].text = medalReference.GetTimer(LevelDataScript.idlevel)[0] + LanguageScript.get_string(36).ToLower();
        timeSec[1].text = medalReference.GetTimer(LevelDataScript.idlevel)[1] + LanguageScript.get_string(36).ToLower();
        timeSec[2].text = medalReference.GetTimer(LevelDataScript.idlevel)[2] + LanguageScript.get_string(36).ToLower();

        // In challenge mode the medal times written just above are overwritten, so challenge
        // levels show only challenge thresholds.
        if(settings.challenge)
        {
            timeSec[0].text = challengeReference.GetTimer(LevelDataScript.idlevel)[0] + LanguageScript.get_string(36).ToLower();
            timeSec[1].text = challengeReference.GetTimer(LevelDataScript.idlevel)[1] + LanguageScript.get_string(36).ToLower();
            timeSec[2].text = challengeReference.GetTimer(LevelDataScript.idlevel)[2] + LanguageScript.get_string(36).ToLower();
            missionsGO.SetActive(false);
        }
    }

    public void Close()
    {
        PanelManagerScript.open = false;
        mainGO.SetActive(false);
        Time.timeScale = 1;
        levelData.Pause(false);
        // The boost is hidden again only once the level timer has started; before that it stays as
        // Show left it.
        if (levelData.TimerStart) boostScript.HideBoost();
    }

    public void Show()
    {
        PanelManagerScript.open = true;
        mainGO.SetActive(true);
        DefineTextMissions();
        myAnimator.Play("popUpPanelUpgrade", 0, 0);
        Time.timeScale = 0;
        levelData.Pause(true);
        boostScript.ShowBoost();
    }

    public void GoMenu()
    {
        levelData.GoBackFromPause();
        // Time.timeScale is global and survives the scene load, so it is set back to 1 here; the
        // static ShieldPlayerScript.active also keeps its value across scenes and is cleared.
        Time.timeScale = 1;
        loadingGO.SetActive(true);
        ShieldPlayerScript.active = false;
        SceneManager.LoadScene(0);
    }

    public void Replay()
    {
        levelData.ResetFromPause();
        // Pending Invoke calls on the revive panel, such as its delayed show or timeout, are
        // cancelled so they cannot fire into the restarted level.
        panelRez.CancelAll();
        Close();
        Time.timeScale = 1;
        playerController.ResetFromPause();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (levelData.levelFinish) return;

            // Escape opens the pause only when it is hidden and no panel has set the shared flag;
            // whenever the flag is set, Escape calls Close here.
            if (!mainGO.activeInHierarchy && !PanelManagerScript.open)
            {
                Show();
            }
            else if (PanelManagerScript.open)
            {
                Close();
            }
        }
    }

    void LateMenu()
    {
        
    }

    /// <summary>
    /// GetBackMission(slot, level) is read as [0] an index into textMissions, [1] the target and
    /// [2] the current progress. A mission already marked in missionsValided shows its target as
    /// its progress and gets the stars sprite: target 5 with progress 3 shows the mission text
    /// followed by "  3/5", and once validated "  5/5", all uppercased.
    /// </summary>
    void DefineTextMissions()
    {
        int mission0 = missionsData.GetBackMission(0, LevelDataScript.idlevel)[0];
        int mission1 = missionsData.GetBackMission(1, LevelDataScript.idlevel)[0];
        int mission2 = missionsData.GetBackMission(2, LevelDataScript.idlevel)[0];

        int mission0Value = missionsData.GetBackMission(0, LevelDataScript.idlevel)[1];
        int mission1Value = missionsData.GetBackMission(1, LevelDataScript.idlevel)[1];
        int mission2Value = missionsData.GetBackMission(2, LevelDataScript.idlevel)[1];

        int mission0ValueCurrent = missionsData.GetBackMission(0, LevelDataScript.idlevel)[2];
        int mission1ValueCurrent = missionsData.GetBackMission(1, LevelDataScript.idlevel)[2];
        int mission2ValueCurrent = missionsData.GetBackMission(2, LevelDataScript.idlevel)[2];

        if (missions.missionsValided[0] == 1)
        {
            mission0ValueCurrent = mission0Value;
            stars[0].sprite = Resources.Load<Sprite>("stars");
        }
        if (missions.missionsValided[1] == 1)
        {
            mission1ValueCurrent = mission1Value;
            stars[1].sprite = Resources.Load<Sprite>("stars");
        }
        if (missions.missionsValided[2] == 1)
        {
            mission2ValueCurrent = mission2Value;
            stars[2].sprite = Resources.Load<Sprite>("stars");
        }

        missionsStr[0].text = (missionsData.textMissions[mission0] + "  " + mission0ValueCurrent + "/" + mission0Value).ToUpper();
        missionsStr[1].text = (missionsData.textMissions[mission1] + "  " + mission1ValueCurrent + "/" + mission1Value).ToUpper();
        missionsStr[2].text = (missionsData.textMissions[mission2] + "  " + mission2ValueCurrent + "/" + mission2Value).ToUpper();
    }
}

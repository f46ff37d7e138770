/*
 * Shows the boost tutorial pop-up at the start of level 2 until the player has closed it once;
 * Close records that in the "tutolevel2" pref and calls boostScript.ShowFromTuto.
 */
using UnityEngine;

public class PanelTutoBoostScript : MonoBehaviour {

    public GameObject mainGO;

    Animator myAnimator;
    LevelDataScript levelData;
    BoostScript boostScript;

	// Use this for initialization
	void Awake () {
        myAnimator = mainGO.GetComponent<Animator>();
        levelData = GameObject.Find("LevelData").GetComponent<LevelDataScript>();
        boostScript = GameObject.Find("Boost").GetComponent<BoostScript>();
    }
	
	void Start () {
        if(levelData.level == 2 && PlayerPrefs.GetInt("tutolevel2", 0) == 0)
        {
            Show();
        }
    }

    public void Show()
    {
        myAnimator.Play("popUpPanelUpgrade", 0, 0);
        mainGO.SetActive(true);
    }

    public void Close()
    {
        PlayerPrefs.SetInt("tutolevel2", 1);
        boostScript.ShowFromTuto();
        mainGO.SetActive(false);
    }
}

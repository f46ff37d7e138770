using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level's bar of shield, sleep and speed boosts. It shows at level start, except on level 2
/// while the boost tutorial is pending (the tutorial's Close shows it).
/// </summary>
public class BoostScript : MonoBehaviour
{
    public GameObject mainGO;
    public Text[] values;

    private GameSettingsScript settings;

    private void Awake()
    {
        settings = GameObject.Find("GameSettings").GetComponent<GameSettingsScript>();
    }

    private void Start()
    {
        LevelDataScript levelData = GameObject.Find("LevelData").GetComponent<LevelDataScript>();
        if (levelData.level == 2 && PlayerPrefs.GetInt("tutolevel2", 0) == 0)
        {
            HideBoost();
        }
        else
        {
            ShowBoost();
        }
    }

    public void ShowBoost()
    {
        mainGO.SetActive(true);
        RefreshValue();
    }

    public void HideBoost()
    {
        mainGO.SetActive(false);
    }

    public void ShowFromTuto()
    {
        ShowBoost();
    }

    public void RefreshValue()
    {
        values[0].text = "" + settings.MyShield;
        values[1].text = "" + settings.MySleep;
        values[2].text = "" + settings.MySpeed;
    }
}

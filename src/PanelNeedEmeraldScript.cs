using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup showing the gold missing for a purchase; closing it hands back to the panel that opened
/// it.
/// </summary>
public class PanelNeedEmeraldScript : MonoBehaviour
{
    public GameObject mainGO;
    public Text value;

    GameSettingsScript settings;
    GameObject from;

    void Awake()
    {
        settings = GameObject.Find("GameSettings").GetComponent<GameSettingsScript>();
    }

    public void ActivatePopEmerald(int price, GameObject from)
    {
        this.from = from;
        value.text = (price - settings.MyGold) + "";
        mainGO.SetActive(true);
    }

    public void Close()
    {
        mainGO.SetActive(false);
        from.SendMessage("GetBackInfo");
    }
}

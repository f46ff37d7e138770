/*
 * Shows progress toward the next level of one bonus on a slider, reading counts and thresholds
 * from the GameSettingsScript that Awake finds by name. CheckValue runs in Awake and on every
 * GameSettingsScript.OnValueChange while the object is enabled. It sets the text, slider range,
 * colors and upgrade badge.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderBonusScript : MonoBehaviour
{
    public enum bonus
    {
        fly,
        tnt,
        nitro
    }

    public Text sliderText;
    /// <summary>
    /// color[0] is the default tint, color[1] marks an available upgrade and color[2] the maximum
    /// level, so at least three entries are needed.
    /// </summary>
    public Color[] color;
    public Image arrowProgress;
    public Image progressImg;

    public GameObject upgradeAvailable;

    private int startBonus;
    public Slider mySlider;
    private GameSettingsScript settings;
    public bonus currBonus;

    private void Awake()
    {
        settings = GameObject.Find("GameSettings").GetComponent<GameSettingsScript>();
        CheckValue();
    }

    private void OnEnable()
    {
        // Pairing this with the removal in OnDisable means only enabled sliders react, and the
        // static event does not keep a reference to a disabled object.
        GameSettingsScript.OnValueChange += CheckValue;
    }

    private void OnDisable()
    {
        GameSettingsScript.OnValueChange -= CheckValue;
    }

    public void CheckValue()
    {
        // Resets to the defaults first so that an earlier upgrade or max-level look does not
        // linger.
        arrowProgress.color = color[0];
        progressImg.color = color[0];
        if (upgradeAvailable)
        {
            upgradeAvailable.SetActive(false);
        }

        if (currBonus == bonus.fly)
        {
            startBonus = settings.GetCurrentSeagull();
            // levelUpRef is indexed by level minus one. For example, at level 1 with 7 collected
            // and levelUpRef[0] = 10, the text reads 7/10 and no upgrade is shown.
            sliderText.text = startBonus + "/" + settings.levelUpRef[settings.MyLevelSeagull - 1];

            // Reaching max level replaces the text and tint and takes precedence over the upgrade
            // check; the slider range is still set below.
            if (settings.MyLevelSeagull >= BonusSettingsScript.maxLevel)
            {
                sliderText.text = LanguageScript.get_string(61).ToUpper();
                arrowProgress.color = color[2];
                progressImg.color = color[2];
            }
            else if (startBonus >= settings.levelUpRef[settings.MyLevelSeagull - 1])
            {
                ActivateUpgrade();
            }

            mySlider.maxValue = settings.levelUpRef[settings.MyLevelSeagull - 1];
            mySlider.value = settings.GetCurrentSeagull();
        }
        else if (currBonus == bonus.tnt)
        {
            // The tnt and nitro branches repeat the fly logic, each with its own counter and
            // level.
            startBonus = settings.GetCurrentTNT();
            sliderText.text = startBonus + "/" + settings.levelUpRef[settings.MyLevelTNT - 1];

            if (settings.MyLevelTNT >= BonusSettingsScript.maxLevel)
            {
                sliderText.text = LanguageScript.get_string(61).ToUpper();
                arrowProgress.color = color[2];
                progressImg.color = color[2];
            }
            else if (startBonus >= settings.levelUpRef[settings.MyLevelTNT - 1])
            {
                ActivateUpgrade();
            }

            mySlider.maxValue = settings.levelUpRef[settings.MyLevelTNT - 1];
            mySlider.value = settings.GetCurrentTNT();
        }
        else if (currBonus == bonus.nitro)
        {
            startBonus = settings.GetCurrentNitro();
            sliderText.text = startBonus + "/" + settings.levelUpRef[settings.MyLevelNitro - 1];

            if (settings.MyLevelNitro >= BonusSettingsScript.maxLevel)
            {
                sliderText.text = LanguageScript.get_string(61).ToUpper();
                arrowProgress.color = color[2];
                progressImg.color = color[2];
            }
            else if (startBonus >= settings.levelUpRef[settings.MyLevelNitro - 1])
            {
                ActivateUpgrade();
            }

            mySlider.maxValue = settings.levelUpRef[settings.MyLevelNitro - 1];
            mySlider.value = settings.GetCurrentNitro();
        }
    }

    private void ActivateUpgrade()
    {
        if (upgradeAvailable)
        {
            upgradeAvailable.SetActive(true);
        }
        arrowProgress.color = color[1];
        progressImg.color = color[1];
    }
}

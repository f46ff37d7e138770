/*
 * Shows one reward on a pop-up card and credits it to GameSettingsScript at once. ShowElement
 * clears every section, then sends gold, emerald and life to RessourcesFormat, fly, tnt and nitro
 * to BonusFormat, and shield, sleep and speed to BoostFormat. Each format method prints the old
 * amount, adds the quantity to settings, stores the old and new values in shared fields and starts
 * a coroutine by name that counts the number on screen from one to the other. The credit happens
 * before any animation, so each ShowElement call grants the reward again. The bonus path also
 * drives a level slider and flags an available upgrade through ActivateUpgrade.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OneRewardScript : MonoBehaviour {

    /// <summary>
    /// Grouped in threes: resources first, then bonuses with levels, then boosts; ShowElement
    /// routes by these groups.
    /// </summary>
    public enum loot
    {
        gold,
        emerald,
        life,
        fly,
        tnt,
        nitro,
        shield,
        sleep,
        speed
    }

    Animator myAnimator;
    public Text nameItem;
    public Text kindText;
    public Text levelText;
    public Text numericText;

    public Image cardBB;
    public Text sliderText;
    public Slider slider;


    public Animator resourcesAnim;
    public Text resourcesText;
    public Image iconResources;
    public Image iconCard;

    public Animator progressAnim;
    public Image progressImg;
    public Image arrowProgress;

    public GameObject resourceCard;
    public GameObject bonusBoostCard;
    public GameObject resourcesGO;
    public GameObject sliderGO;

    public GameObject upgradeAvailable;
    GameSettingsScript settings;

    /// <summary>
    /// Indexed 1 to 7 for label and progress tints. color[5] is the default progress colour,
    /// color[4] means an upgrade is ready below the maximum level, and color[7] is the
    /// maximum-level look.
    /// </summary>
    public Color[] color;

    void Awake()
    {
        settings = GameObject.Find("GameSettings").GetComponent<GameSettingsScript>();     
        myAnimator = GetComponent<Animator>();
    }

    public void OnEnable()
    {
        
    }


    /// <summary>
    /// Old and new totals for the resource or boost count-up. A format method writes them, and
    /// ResourceValue advances startResource in place until it equals endResource.
    /// </summary>
    float startResource;
    float endResource;
    
    /// <summary>
    /// Level of the bonus being shown. The slider threshold is levelUpRef at currLevelItem − 1, so
    /// levels are expected to start at 1.
    /// </summary>
    int currLevelItem;
    float startBonus;
    float endBonus;

    /// <summary>
    /// Both coroutines use this as the Lerp factor; only ShowElement resets it to zero.
    /// </summary>
    float animationTime = 0;

    public void ShowElement (loot currLoot, int quantity)
    {
        // Restarts the pop-up clip from its first frame, even if it is already playing.
        myAnimator.Play("PopUpCard", 0, 0f);

        // Stops a count-up left over from an earlier reward before the shared fields are
        // rewritten; the string form matches the string StartCoroutine calls below.
        StopCoroutine("SliderValue");
        StopCoroutine("ResourceValue");
        animationTime = 0;


        // Every optional section is hidden and the progress colours are reset, so the branch
        // chosen below shows only its own parts.
        upgradeAvailable.SetActive(false);
        resourceCard.SetActive(false);
        resourcesGO.SetActive(false);
        bonusBoostCard.SetActive(false);
        sliderGO.SetActive(false);
        arrowProgress.color = color[5];
        progressImg.color = color[5];

        if (currLoot == loot.gold || currLoot == loot.emerald || currLoot == loot.life)
        {
            RessourcesFormat(currLoot, quantity);
        }
        else if (currLoot == loot.fly || currLoot == loot.tnt || currLoot == loot.nitro)
        {
            BonusFormat(currLoot, quantity);
        }
        else if (currLoot == loot.shield || currLoot == loot.sleep || currLoot == loot.speed)
        {
            BoostFormat(currLoot, quantity);
        }
    }

    /// <summary>
    /// Plays the removal clip from its start; it does not stop a count-up that is still running.
    /// </summary>
    public void HideReward()
    {
        myAnimator.Play("RemoveReward", 0, 0f);
    }

    public void BonusFormat(loot currLoot, int quantity)
    {
        bonusBoostCard.SetActive(true);
        sliderGO.SetActive(true);
        kindText.color = color[1];
        levelText.color = color[6];

        if (currLoot == loot.fly)
        {

            cardBB.sprite = Resources.Load<Sprite>("fly");
            nameItem.text = LanguageScript.get_string(40).ToUpper();
            kindText.text = LanguageScript.get_string(51).ToUpper();

            // The texts and the slider are filled from the amounts before the credit; the credit
            // follows, so startBonus and endBonus below span exactly the gained range.
            currLevelItem = settings.MyLevelSeagull;
            levelText.text = LanguageScript.get_string(7).ToUpper() + " " + settings.MyLevelSeagull;
            resourcesText.text = settings.MySeagull + "";            
            sliderText.text = settings.GetCurrentSeagull() + "/" + settings.levelUpRef[settings.MyLevelSeagull - 1];
            slider.maxValue = settings.levelUpRef[settings.MyLevelSeagull - 1];
            slider.value = settings.GetCurrentSeagull();

            settings.MySeagull += quantity;
            
            // startBonus is the current value minus quantity: if GetCurrentSeagull returns 12
            // after a gain of 5, the slider runs from 7 to 12.
            startBonus = settings.GetCurrentSeagull() - quantity;
            endBonus = settings.GetCurrentSeagull();
            StartCoroutine("SliderValue");
            numericText.text = "x" + quantity;
        }
        else if (currLoot == loot.tnt)
        {
            cardBB.sprite = Resources.Load<Sprite>("tnt");
            nameItem.text = LanguageScript.get_string(41).ToUpper();
            kindText.text = LanguageScript.get_string(51).ToUpper();

            currLevelItem = settings.MyLevelTNT;
            levelText.text = LanguageScript.get_string(7).ToUpper() + " " + settings.MyLevelTNT;
            resourcesText.text = settings.MyTNT + "";
            sliderText.text = settings.GetCurrentTNT() + "/" + settings.levelUpRef[settings.MyLevelTNT - 1];
            slider.maxValue = settings.levelUpRef[settings.MyLevelTNT - 1];
            slider.value = settings.GetCurrentTNT();
            

            settings.MyTNT += quantity;

            startBonus = settings.GetCurrentTNT() - quantity;
            endBonus = settings.GetCurrentTNT();
            StartCoroutine("SliderValue");
            numericText.text = "x" + quantity;
        }
        else if (currLoot == loot.nitro)
        {
            cardBB.sprite = Resources.Load<Sprite>("nitro");
            nameItem.text = LanguageScript.get_string(42).ToUpper();
            kindText.text = LanguageScript.get_string(51).ToUpper();

            currLevelItem = settings.MyLevelNitro;
            levelText.text = LanguageScript.get_string(7).ToUpper() + " " + settings.MyLevelNitro;
            resourcesText.text = settings.MyNitro + "";
            sliderText.text = settings.GetCurrentNitro() + "/" + settings.levelUpRef[settings.MyLevelNitro - 1];
            slider.maxValue = settings.levelUpRef[settings.MyLevelNitro - 1];
            slider.value = settings.GetCurrentNitro();
            

            settings.MyNitro += quantity;
            startBonus = settings.GetCurrentNitro() - quantity;
            endBonus = settings.GetCurrentNitro();
            StartCoroutine("SliderValue");
            numericText.text = "x" + quantity;
        }

        // If the amount before the reward already meets the level threshold, the upgrade state is
        // shown at once instead of waiting for the count-up.
        if (startBonus >= settings.levelUpRef[currLevelItem - 1])
        {            
            ActivateUpgrade();
        }
    }

    void ActivateUpgrade()
    {
        // Below the maximum level, the upgrade badge appears and the bar turns color[4]. At the
        // maximum the badge stays hidden and the bar turns color[7].
        if (currLevelItem < BonusSettingsScript.maxLevel)
        {
            upgradeAvailable.SetActive(true);
            arrowProgress.color = color[4];
            progressImg.color = color[4];
        }
        else
        {
            arrowProgress.color = color[7];
            progressImg.color = color[7];
        }
    }

    IEnumerator SliderValue()
    {
        // Counting starts 1.3 seconds after StartCoroutine; StopCoroutine in ShowElement can
        // cancel it during this wait.
        yield return new WaitForSeconds(1.3f);       

        // Spreads the steps over about half a second when each step adds one, so a gain of 10
        // waits 0.05 s per step. A gain of zero gives an infinite float here, but the loop then
        // never runs.
        float timing = 0.5f / (endBonus - startBonus);

        int sav = 0;

        // Each pass adds only the current frame's deltaTime, not the wait length, to
        // animationTime, so the Lerp factor grows slowly. Lerp clamps the factor at 1, and at that
        // point the value jumps straight to endBonus.
        while (startBonus<endBonus)
        {
            animationTime += Time.deltaTime;
            sav = (int)startBonus;

            // Truncating to int can leave the value unchanged. From 10 toward 20 with a factor of
            // 0.016, Lerp gives 10.16, which truncates to 10; the check below then bumps it to 11,
            // so every pass moves forward.
            startBonus = (int)Mathf.Lerp(startBonus, endBonus, animationTime);

            if (sav == startBonus)
            {
                startBonus ++;
            }

            // Within one of the target, the value snaps to endBonus, so the last step lands
            // exactly on the new total.
            if (endBonus - startBonus <=1)
            {
                startBonus = endBonus;
            }

            sliderText.text = startBonus + "/" + settings.levelUpRef[currLevelItem - 1];
            progressAnim.Play("sliderPulse");
            

            // Checked again on every step, so the upgrade state turns on as soon as the count
            // crosses the threshold.
            if (startBonus >= settings.levelUpRef[currLevelItem - 1])
            {                
                ActivateUpgrade();
            }

            slider.value = startBonus;

            yield return new WaitForSeconds(timing);
        }
    }

    /// <summary>
    /// Boosts have no level, so they show the count line instead of the slider. startResource is
    /// read before the credit and endResource after it, so 4 plus 3 counts up from 4 to 7.
    /// </summary>
    public void BoostFormat(loot currLoot, int quantity)
    {
        if (currLoot == loot.shield)
        {
            bonusBoostCard.SetActive(true);
            resourcesGO.SetActive(true);

            cardBB.sprite = Resources.Load<Sprite>("shield");
            iconResources.sprite = Resources.Load<Sprite>("shield");
            nameItem.text = LanguageScript.get_string(43).ToUpper();            
            kindText.text = LanguageScript.get_string(52).ToUpper();            
            kindText.color = color[3];
            levelText.text = LanguageScript.get_string(46).ToUpper() + " :";
            levelText.color = color[2];
            resourcesText.text = settings.MyShield + "";


            numericText.text = "+" + quantity;
            
            startResource = settings.MyShield;
            settings.MyShield += quantity;            
            endResource = settings.MyShield;
            StartCoroutine("ResourceValue");
        }
        else if (currLoot == loot.sleep)
        {
            bonusBoostCard.SetActive(true);
            resourcesGO.SetActive(true);

            cardBB.sprite = Resources.Load<Sprite>("sleep");
            iconResources.sprite = Resources.Load<Sprite>("sleep");
            nameItem.text = LanguageScript.get_string(44).ToUpper();
            kindText.text = LanguageScript.get_string(52).ToUpper();
            kindText.color = color[3];
            levelText.text = LanguageScript.get_string(46).ToUpper() + " :";
            levelText.color = color[2];
            resourcesText.text = settings.MySleep + "";
            
            numericText.text = "+" + quantity;

            startResource = settings.MySleep;
            settings.MySleep += quantity;
            endResource = settings.MySleep;
            StartCoroutine("ResourceValue");            
        }
        else if (currLoot == loot.speed)
        {
            bonusBoostCard.SetActive(true);
            resourcesGO.SetActive(true);

            cardBB.sprite = Resources.Load<Sprite>("speed");
            iconResources.sprite = Resources.Load<Sprite>("speed");
            nameItem.text = LanguageScript.get_string(45).ToUpper();
            kindText.text = LanguageScript.get_string(52).ToUpper();
            kindText.color = color[3];
            levelText.text = LanguageScript.get_string(46).ToUpper() + " :";
            levelText.color = color[2];
            resourcesText.text = settings.MySpeed + "";

            numericText.text = "+" + quantity;

            startResource = settings.MySpeed;
            settings.MySpeed += quantity;
            endResource = settings.MySpeed;
            StartCoroutine("ResourceValue");            
        }
    }

    IEnumerator ResourceValue()
    {
        yield return new WaitForSeconds(1.3f);

        // Same pacing as SliderValue: about half a second spread over the gain.
        float timing = 0.5f / (endResource - startResource);

        int sav = 0;

        // Same stepping as SliderValue, including the +1 fallback and the snap near the end, but
        // only the text and its pulse change and no threshold is checked.
        while (startResource < endResource)
        {
            animationTime += Time.deltaTime;

            sav = (int)startResource;

            startResource = (int)Mathf.Lerp(startResource, endResource, animationTime);

            if (sav == startResource)
            {
                startResource ++;
            }

            if (endResource - startResource <= 1)
            {
                startResource = endResource;
            }

            resourcesText.text = startResource + "";
            resourcesAnim.Play("pulseBackgroundReward");

            yield return new WaitForSeconds(timing);
        }
    }

    /// <summary>
    /// Gold, emerald and life use resourceCard rather than bonusBoostCard, and emerald credits
    /// MyDiamond.
    /// </summary>
    public void RessourcesFormat(loot currLoot, int quantity)
    {
        if (currLoot == loot.gold)
        {
            bonusBoostCard.SetActive(false);
            resourceCard.SetActive(true);
            sliderGO.SetActive(false);
            resourcesGO.SetActive(true);


            iconResources.sprite = Resources.Load<Sprite>("coin");
            iconCard.sprite = Resources.Load<Sprite>("coin");
            nameItem.text = LanguageScript.get_string(33).ToUpper();
            kindText.text = LanguageScript.get_string(53).ToUpper();
            kindText.color = color[1];
            levelText.text = LanguageScript.get_string(47).ToUpper() + " :";
            levelText.color = color[2];
            resourcesText.text = settings.MyGold + "";


            // The gain is shown with a plus sign while resourcesText counts the total up
            // separately.
            numericText.text = "+" + quantity;

          

            startResource = settings.MyGold;
            settings.MyGold += quantity;

            endResource = settings.MyGold;

            StartCoroutine("ResourceValue");            
        }
        else if (currLoot == loot.emerald)
        {
            bonusBoostCard.SetActive(false);
            resourceCard.SetActive(true);
            sliderGO.SetActive(false);
            resourcesGO.SetActive(true);

            iconResources.sprite = Resources.Load<Sprite>("emerald");
            iconCard.sprite = Resources.Load<Sprite>("emerald");
            nameItem.text = LanguageScript.get_string(32).ToUpper();
            kindText.text = LanguageScript.get_string(53).ToUpper();
            kindText.color = color[1];
            levelText.text = LanguageScript.get_string(48).ToUpper() + " :";
            levelText.color = color[2];
            resourcesText.text = settings.MyDiamond + "";
                       

            numericText.text = "+" + quantity;



            startResource = settings.MyDiamond;
            settings.MyDiamond += quantity;
            endResource = settings.MyDiamond;

            StartCoroutine("ResourceValue");            
        }
        else if (currLoot == loot.life)
        {
            bonusBoostCard.SetActive(false);
            resourceCard.SetActive(true);
            sliderGO.SetActive(false);
            resourcesGO.SetActive(true);

            iconResources.sprite = Resources.Load<Sprite>("hearth");
            iconCard.sprite = Resources.Load<Sprite>("hearth");
            nameItem.text = LanguageScript.get_string(39).ToUpper();
            kindText.text = LanguageScript.get_string(53).ToUpper();
            kindText.color = color[1];
            levelText.text = LanguageScript.get_string(54).ToUpper() + " :";
            levelText.color = color[2];
            resourcesText.text = settings.MyLife + "";
            

            numericText.text = "+" + quantity;            

            startResource = settings.MyLife;
            settings.MyLife += quantity;            
            endResource = settings.MyLife;

            StartCoroutine("ResourceValue");            
        }
    }

}

/*
 * Fills one shop card for a chosen card type with its localized name, icon and kind label, and
 * with a price checked against the player's gold. The fly, tnt and nitro types also get a bonus
 * slider. The price grows with how far the stored count under "cards_" plus currID sits below the
 * type's cap. ResetCard raises that count back to the cap, so the price drops to its base. The
 * card redraws from currCard whenever it is enabled and on every GameSettingsScript.OnValueChange
 * event while enabled; until a type is chosen, currCard holds its first member, life.
 */
using UnityEngine;
using UnityEngine.UI;

public class OneCardScript : MonoBehaviour
{
    public Text nameItem;
    public GameObject slider;
    public Text price;
    public Image icon;

    public Text kind;

    /// <summary>
    /// Concatenated into the PlayerPrefs key by member name, so each member has its own stored
    /// count, such as "cards_a".
    /// </summary>
    public enum id
    {
        a,
        b,
        c
    }

    /// <summary>
    /// Base unit prices: priceSmall for fly, tnt and nitro, priceMedium for life, and priceHigh for
    /// shield, sleep and speed.
    /// </summary>
    int priceSmall = 2;
    int priceMedium = 20;
    int priceHigh = 100;

    public PanelCardShopScript panelCards;

    /// <summary>
    /// Overwritten from PlayerPrefs on each GenerateCards call; 3 is also the fallback when no
    /// count is stored.
    /// </summary>
    int quantity = 3;

    SliderBonusScript sliderBonus;

    /// <summary>
    /// Chooses which stored count this card reads and writes, and is passed on to the panel in
    /// CallPanelCards.
    /// </summary>
    public id currID;

    /// <summary>
    /// color[0] marks a price the player cannot afford; color[1] and color[2] tint the kind label.
    /// </summary>
    public Color[] color;

    public enum card
    {
        life,
        fly,
        tnt,
        nitro,
        shield,
        sleep,
        speed        
    }

    GameSettingsScript settings;

    card currCard;

    void Awake()
    {
        sliderBonus = slider.GetComponent<SliderBonusScript>();

        settings = GameObject.Find("GameSettings").GetComponent<GameSettingsScript>();
    }

    void Start()
    {        
    }

    /// <summary>
    /// Set per type in GenerateCards before calculateSmallPrice reads it; smallSum keeps the last
    /// price for the gold check at the end.
    /// </summary>
    int maxQuantity;
    int smallSum;

    /// <summary>
    /// Each branch must set maxQuantity and quantity before calling calculateSmallPrice, which
    /// reads both fields rather than taking them as arguments.
    /// </summary>
    public void GenerateCards(card newCard)
    {
        currCard = newCard;

        // Reset on every call because the life branch shrinks the icon; without this, a later type
        // would keep the smaller size.
        icon.rectTransform.sizeDelta = new Vector2(200, 200);

        if (newCard == card.fly)
        {
            nameItem.text = LanguageScript.get_string(40).ToUpper();
            icon.sprite = Resources.Load<Sprite>("fly");
            kind.text = LanguageScript.get_string(51);
            kind.color = color[1];
            
            // Only fly, tnt and nitro show the slider, and it is set to this bonus before
            // CheckValue is called.
            sliderBonus.currBonus = SliderBonusScript.bonus.fly;
            slider.SetActive(true);
            sliderBonus.CheckValue();
            maxQuantity = 100;

            quantity = PlayerPrefs.GetInt("cards_" + currID, 3);
            // With the fallback count of 3 and a cap of 100, the price is 2 × (100 − 3 + 1) = 196.
            smallSum = calculateSmallPrice(priceSmall);
            price.text = smallSum + "";
        }
        else if (newCard == card.tnt)
        {
            nameItem.text = LanguageScript.get_string(41).ToUpper();
            icon.sprite = Resources.Load<Sprite>("tnt");
            kind.text = LanguageScript.get_string(51);
            kind.color = color[1];
            
            sliderBonus.currBonus = SliderBonusScript.bonus.tnt;
            slider.SetActive(true);
            sliderBonus.CheckValue();
            maxQuantity = 100;

            quantity = PlayerPrefs.GetInt("cards_" + currID, 3);
            smallSum = calculateSmallPrice(priceSmall);
            price.text = smallSum + "";
        }
        else if (newCard == card.nitro)
        {
            nameItem.text = LanguageScript.get_string(42).ToUpper();
            icon.sprite = Resources.Load<Sprite>("nitro");
            kind.text = LanguageScript.get_string(51);
            kind.color = color[1];
            
            sliderBonus.currBonus = SliderBonusScript.bonus.nitro;
            slider.SetActive(true);
            sliderBonus.CheckValue();
            maxQuantity = 100;

            quantity = PlayerPrefs.GetInt("cards_" + currID, 3);
            smallSum = calculateSmallPrice(priceSmall);
            price.text = smallSum + "";
        }
        else if (newCard == card.life)
        {
            nameItem.text = LanguageScript.get_string(39).ToUpper();
            // The heart sprite is drawn at 130 instead of the 200 set above.
            icon.rectTransform.sizeDelta = new Vector2(130, 130);
            icon.sprite = Resources.Load<Sprite>("hearth");
            kind.text = LanguageScript.get_string(53);
            kind.color = color[1];            
            slider.SetActive(false);

            maxQuantity = 50;

            quantity = PlayerPrefs.GetInt("cards_" + currID, 3);
            // At the fallback count the life price is 20 × (50 − 3 + 1) = 960.
            smallSum = calculateSmallPrice(priceMedium);
            price.text = smallSum + "";
        }
        else if (newCard == card.shield)
        {
            nameItem.text = LanguageScript.get_string(21).ToUpper();            
            icon.sprite = Resources.Load<Sprite>("shield");
            kind.text = LanguageScript.get_string(52);
            kind.color = color[2];
            slider.SetActive(false);

            maxQuantity = 30;

            quantity = PlayerPrefs.GetInt("cards_" + currID, 3);
            // At the fallback count, shield, sleep and speed each cost 100 × (30 − 3 + 1) = 2800.
            smallSum = calculateSmallPrice(priceHigh);
            price.text = smallSum + "";
        }
        else if (newCard == card.sleep)
        {
            nameItem.text = LanguageScript.get_string(22).ToUpper();            
            icon.sprite = Resources.Load<Sprite>("sleep");
            kind.text = LanguageScript.get_string(52);
            kind.color = color[2];
            slider.SetActive(false);

            maxQuantity = 30;

            quantity = PlayerPrefs.GetInt("cards_" + currID, 3);
            smallSum = calculateSmallPrice(priceHigh);
            price.text = smallSum + "";
        }
        else if (newCard == card.speed)
        {
            nameItem.text = LanguageScript.get_string(23).ToUpper();
            icon.sprite = Resources.Load<Sprite>("speed");
            kind.text = LanguageScript.get_string(52);
            kind.color = color[2];
            slider.SetActive(false);

            maxQuantity = 30;

            quantity = PlayerPrefs.GetInt("cards_" + currID, 3);
            smallSum = calculateSmallPrice(priceHigh);
            price.text = smallSum + "";
        }

        // The comparison is strictly greater, so a price exactly equal to MyGold stays white.
        if (smallSum > settings.MyGold)
        {
            price.color = color[0];
        }
        else
        {
            price.color = Color.white;
        }
    }

    /// <summary>
    /// Awake has already cached settings and sliderBonus, so the immediate redraw can use them;
    /// OnDisable removes the handler so a hidden card stops redrawing.
    /// </summary>
    void OnEnable()
    {
        GameSettingsScript.OnValueChange += ResetValue;
        ResetValue();
    }

    void OnDisable()
    {
        GameSettingsScript.OnValueChange -= ResetValue;
    }

    public void ResetValue()
    {
        GenerateCards(currCard);
    }

    /// <summary>
    /// Starts at one unit and adds one more for each missing count, giving price × (maxQuantity −
    /// quantity + 1). A count at or above the cap skips the loop and returns the single unit price.
    /// </summary>
    int calculateSmallPrice (int price)
    {
        int somme = price;

        for (int a = 0; a < maxQuantity - quantity; a ++)
        {
            somme += price;
        }

        return somme;
    }

    public void SameCard(card newCard)
    {
        GenerateCards(newCard);
    }

    /// <summary>
    /// Writes the type's cap into the stored count and then redraws, so the price falls to one base
    /// unit, for example 2 for fly.
    /// </summary>
    public void ResetCard(card newCard)
    {
        if (newCard == card.fly || newCard == card.tnt || newCard == card.nitro)
        {
            PlayerPrefs.SetInt("cards_" + currID, 100);
            GenerateCards(newCard);
        }
        else if (newCard == card.life)
        {
            PlayerPrefs.SetInt("cards_" + currID, 50);
            GenerateCards(newCard);
        }
        else if (newCard == card.shield || newCard == card.sleep || newCard == card.speed)
        {
            PlayerPrefs.SetInt("cards_" + currID, 30);
            GenerateCards(newCard);
        }  
    }

    /// <summary>
    /// Hands the current type and the slot key to the shared panel.
    /// </summary>
    public void CallPanelCards()
    {        
        panelCards.ShowPanel(currCard, currID);
    }
}

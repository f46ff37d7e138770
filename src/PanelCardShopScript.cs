/*
 * Sells cards for gold. Each card type has a limited remaining quantity, saved in PlayerPrefs
 * under "cards_" plus the id, and that quantity sets the price. ShowPanel reads the quantity,
 * picks the item's cap, base price, labels and icon, computes a one-unit price and a
 * buy-everything price, then colors or greys them. BuySmall and BuyAll move units into the
 * GameSettingsScript counters through AddToStock, save the new quantity, spend gold and call
 * ShowPanel again to redraw. When gold is short they pass the price to PanelNeedEmeraldScript, and
 * GetBackInfo later redraws the panel for the last card.
 */
using UnityEngine;
using UnityEngine.UI;
using Firebase.Analytics;

public class PanelCardShopScript : MonoBehaviour {
    public Animator myAnimator;
    public GameObject popUp;

    public Text nameItem;
    public Text kind;
    public Text priceSmall;
    public Text nameSmall;
    public Text priceBig;
    public Text nbrBig;
    public Text nameBig;
    public Image[] iconItem;
    public Text quantityTxt;
    public Image backgroundSmall;
    public Image backgroundBig;
    public Material uiGrey;
    public GameObject slider;
    public PanelNeedEmeraldScript panelNeedEmerald;

    /// <summary>
    /// Index 0 colors unaffordable prices, and indices 1 and 2 color the kind label.
    /// </summary>
    public Color[] color;
    SliderBonusScript sliderScript;
    /// <summary>
    /// Per-card cap set in ShowPanel. Together with quantity, it decides how far the price has
    /// climbed.
    /// </summary>
    int maxQuantity;
    /// <summary>
    /// Units of the current card still for sale. ShowPanel replaces this initial value with the
    /// PlayerPrefs value, which also defaults to 3.
    /// </summary>
    int quantity = 3;
    OneCardScript.id currID;
    OneCardScript.card currCard;
    GameSettingsScript settings;
    /// <summary>
    /// Both prices are cached by ShowPanel so the Buy methods charge exactly what was displayed.
    /// </summary>
    int smallPrice;
    int bigPrice;
    void Awake(){
        settings = GameObject.Find("GameSettings").GetComponent<GameSettingsScript>();
        sliderScript = slider.GetComponent<SliderBonusScript>();
    }
    // Start is called before the first frame update
    void Start(){
        PanelManagerScript.OnEscape += HidePanel;
    }
    void OnDestroy()
    {
        PanelManagerScript.OnEscape -= HidePanel;
    }
    public void ShowPanel(OneCardScript.card newCard, OneCardScript.id newID){
        popUp.SetActive(true);
        myAnimator.Play("popUpPanelUpgrade",0,0f);

        currID = newID;
        currCard = newCard;
        // This must be read before the price calls below, because both prices depend on quantity.
        // A card never bought starts at 3.
        quantity = PlayerPrefs.GetInt("cards_"+currID,3);
        // Clears the grey material a sold-out card may have left on the reused panel.
        backgroundSmall.material = null;
        backgroundBig.material = null;

        // Icons are reset to 350 each time because only the life branch shrinks them to 250.
        NormalSizeIcon();

        // Fly, tnt and nitro share a cap of 100 and base price 2, and they show the slider set to
        // the matching bonus. Life uses 50 and 20, and shield, sleep and speed use 30 and 100;
        // these hide the slider. Each branch sets maxQuantity before the price calls, since both
        // calls read it.
        if(newCard == OneCardScript.card.fly){
            maxQuantity = 100;
            sliderScript.currBonus = SliderBonusScript.bonus.fly;
            sliderScript.CheckValue();
            slider.SetActive(true);
            kind.text = LanguageScript.get_string(51);
			kind.color = color[1];
            smallPrice = calculateSmallPrice(2);
            bigPrice = calculatePrice(2);

            priceSmall.text = smallPrice+"";
            nameSmall.text = LanguageScript.get_string(40);
            nameItem.text = LanguageScript.get_string(40);

            priceBig.text = bigPrice+"";
            // nbrBig shows how many units the BuyAll price covers, which is every remaining unit.
            nbrBig.text = quantity+"";
            nameBig.text = LanguageScript.get_string(40);
            quantityTxt.text = quantity+"";
            
            ChangeIcon("fly");
        }
        else if(newCard == OneCardScript.card.tnt){
            maxQuantity = 100;
            sliderScript.currBonus = SliderBonusScript.bonus.tnt;
            sliderScript.CheckValue();
            slider.SetActive(true);
            kind.text = LanguageScript.get_string(51);
			kind.color = color[1];
            smallPrice = calculateSmallPrice(2);
            bigPrice = calculatePrice(2);

            priceSmall.text = smallPrice+"";
            nameSmall.text = LanguageScript.get_string(41);
            nameItem.text = LanguageScript.get_string(41);

            priceBig.text = bigPrice+"";
            nbrBig.text = quantity+"";
            nameBig.text = LanguageScript.get_string(41);
            quantityTxt.text = quantity+"";
            
            ChangeIcon("tnt");
        }
        else if(newCard == OneCardScript.card.nitro){
            maxQuantity = 100;
            sliderScript.currBonus = SliderBonusScript.bonus.nitro;
            sliderScript.CheckValue();
            slider.SetActive(true);
            kind.text = LanguageScript.get_string(51);
			kind.color = color[1];
            smallPrice = calculateSmallPrice(2);
            bigPrice = calculatePrice(2);

            priceSmall.text = smallPrice+"";
            nameSmall.text = LanguageScript.get_string(42);
            nameItem.text = LanguageScript.get_string(42);

            priceBig.text = bigPrice+"";
            nbrBig.text = quantity+"";
            nameBig.text = LanguageScript.get_string(42);
            quantityTxt.text = quantity+"";
            
            ChangeIcon("nitro");
        }
        else if(newCard == OneCardScript.card.life){
            maxQuantity = 50;
            slider.SetActive(false);
            kind.text = LanguageScript.get_string(53);
			kind.color = color[1];
            SmallSizeIcon();
            smallPrice = calculateSmallPrice(20);
            bigPrice = calculatePrice(20);

            priceSmall.text = smallPrice+"";
            nameSmall.text = LanguageScript.get_string(39);
            nameItem.text = LanguageScript.get_string(39);

            priceBig.text = bigPrice+"";
            nbrBig.text = quantity+"";
            nameBig.text = LanguageScript.get_string(39);
            quantityTxt.text = quantity+"";
            
            ChangeIcon("hearth");
        }
        else if(newCard == OneCardScript.card.shield){
            maxQuantity = 30;
            slider.SetActive(false);
            kind.text = LanguageScript.get_string(52);
			kind.color = color[2];
            smallPrice = calculateSmallPrice(100);
            bigPrice = calculatePrice(100);

            priceSmall.text = smallPrice+"";
            nameSmall.text = LanguageScript.get_string(21);
            nameItem.text = LanguageScript.get_string(21);

            priceBig.text = bigPrice+"";
            nbrBig.text = quantity+"";
            nameBig.text = LanguageScript.get_string(21);
            quantityTxt.text = quantity+"";
            
            ChangeIcon("shield");
        }
        else if(newCard == OneCardScript.card.sleep){
            maxQuantity = 30;
            slider.SetActive(false);
            kind.text = LanguageScript.get_string(52);
			kind.color = color[2];
            smallPrice = calculateSmallPrice(100);
            bigPrice = calculatePrice(100);

            priceSmall.text = smallPrice+"";
            nameSmall.text = LanguageScript.get_string(22);
            nameItem.text = LanguageScript.get_string(22);

            priceBig.text = bigPrice+"";
            nbrBig.text = quantity+"";
            nameBig.text = LanguageScript.get_string(22);
            quantityTxt.text = quantity+"";
            
            ChangeIcon("sleep");
        }
        else if(newCard == OneCardScript.card.speed){
            maxQuantity = 30;
            slider.SetActive(false);
            kind.text = LanguageScript.get_string(52);
			kind.color = color[2];
            smallPrice = calculateSmallPrice(100);
            bigPrice = calculatePrice(100);

            priceSmall.text = smallPrice+"";
            nameSmall.text = LanguageScript.get_string(23);
            nameItem.text = LanguageScript.get_string(23);

            priceBig.text = bigPrice+"";
            nbrBig.text = quantity+"";
            nameBig.text = LanguageScript.get_string(23);
            quantityTxt.text = quantity+"";
            
            ChangeIcon("speed");
        }
        // Prices above current gold use color[0]. The comparison is strict, so a price exactly
        // equal to MyGold stays white.
        if(smallPrice > settings.MyGold){
            priceSmall.color = color[0];
        }
        else{
            priceSmall.color = Color.white;
        }
        if(bigPrice > settings.MyGold){
            priceBig.color = color[0];
        }
        else{
            priceBig.color = Color.white;
        }
        // A sold-out card shows both prices as 0 in white on grey backgrounds. Both Buy methods
        // then do nothing, because they require quantity above 0.
        if(quantity == 0){
            priceSmall.color = Color.white;
            priceBig.color = Color.white;
            priceSmall.text = 0+"";
            priceBig.text = 0+"";
            backgroundSmall.material = uiGrey;
            backgroundBig.material = uiGrey;
        }
    }
    void ChangeIcon(string txt){
        for(int i=0;i<iconItem.Length;i++) iconItem[i].sprite = Resources.Load<Sprite>(txt);
    }
    void SmallSizeIcon(){
        for(int i=0;i<iconItem.Length;i++) iconItem[i].rectTransform.sizeDelta = new Vector2(250f,250f);
    }
    void NormalSizeIcon(){
        for(int i=0;i<iconItem.Length;i++) iconItem[i].rectTransform.sizeDelta = new Vector2(350f,350f);
    }
    /// <summary>
    /// Charges price times (1 + units already bought). For shield with cap 30 and quantity 3, the
    /// loop adds 100 twenty-seven times, giving 2800, and each single purchase raises the next
    /// price by 100.
    /// </summary>
    int calculateSmallPrice(int price){
        int finalPrice = price;
        for(int i=0;i<maxQuantity-quantity;i++){
            finalPrice += (price);
        }
        return finalPrice;
    }
    /// <summary>
    /// Sums the one-unit prices of all remaining units as if they were bought one by one. With cap
    /// 30, quantity 3 and price 100, i runs from 27 to 29, giving 2800 + 2900 + 3000 = 8700.
    /// Quantity 0 leaves the loop empty and returns 0.
    /// </summary>
    int calculatePrice(int price){
        int finalPrice = 0;
        for(int i=maxQuantity-quantity;i<maxQuantity;i++){
            finalPrice += (price + (price*i));
        }
        return finalPrice;
    }
    public void HidePanel(){
        popUp.SetActive(false);
    }
    public void GetBackInfo(){//when we close a need emerald panel
        // Redrawing from the stored card and id also re-reads quantity and recomputes prices
        // against the current gold.
        ShowPanel(currCard,currID);
    }
    public void ClosePanel(){
        HidePanel();
    }
    public void BuySmall(){
        if(quantity > 0 && settings.MyGold >= smallPrice){
            // Quantity is lowered before it is saved, so the value saved to PlayerPrefs, which the
            // redraw re-reads, reflects the sale and the next unit is priced higher.
            quantity--;
            AddToStock(1);
            PlayerPrefs.SetInt("cards_"+currID,quantity);
            settings.MyGold -= smallPrice;
            ShowPanel(currCard,currID);

            // The event name is "buy_cards_" followed by the enum name of the current id.
            Parameter[] parameters = {
                new Parameter("cards", currID.ToString())
            };
            if (LanguageScript.chinese == false) {
                FirebaseAnalytics.LogEvent("buy_cards_"+currID.ToString(),parameters);
            }
        }
        else if(quantity > 0 && settings.MyGold < smallPrice){
            // With stock left but too little gold, the need-emerald panel receives the full price
            // and this panel's GameObject.
            panelNeedEmerald.ActivatePopEmerald(smallPrice, this.gameObject);
        }
    }
    public void BuyAll(){
        if(quantity > 0 && settings.MyGold >= bigPrice){
            // AddToStock must run before quantity is zeroed, because it grants the current
            // quantity. Unlike BuySmall, this path logs no analytics event.
            AddToStock(quantity);
            quantity = 0;
            PlayerPrefs.SetInt("cards_"+currID,quantity);
            settings.MyGold -= bigPrice;
            ShowPanel(currCard,currID);
        }
        else if(quantity > 0 && settings.MyGold < bigPrice){
            panelNeedEmerald.ActivatePopEmerald(bigPrice, this.gameObject);
        }
    }
    void AddToStock(int value){
        // Maps the current card to its counter on GameSettingsScript, with fly going to MySeagull.
        // A card with no matching branch adds nothing.
        if(currCard == OneCardScript.card.fly){
            settings.MySeagull += value;
        }
        if(currCard == OneCardScript.card.tnt){
            settings.MyTNT += value;
        }
        if(currCard == OneCardScript.card.nitro){
            settings.MyNitro += value;
        }
        if(currCard == OneCardScript.card.life){
            settings.MyLife += value;
        }
        if(currCard == OneCardScript.card.shield){
            settings.MyShield += value;
        }
        if(currCard == OneCardScript.card.sleep){
            settings.MySleep += value;
        }
        if(currCard == OneCardScript.card.speed){
            settings.MySpeed += value;
        }
    }
}

/*
 * Offers one of three boosts, picked by the index passed to Show (0 shield, 1 sleep, 2 speed),
 * either for a rewarded video or as one of three diamond bundles, and adds the result to the
 * counters on GameSettingsScript. Show fills the texts and icons, marks prices the player cannot
 * afford, logs an analytics event and starts a CheckVideo polling loop. Each purchase path ends by
 * calling BoostScript.RefreshValue and then Hide, and the CancelInvoke in Hide stops that loop.
 */
using UnityEngine;
using UnityEngine.UI;
using Firebase.Analytics;

public class PanelBoostScript : MonoBehaviour {
    public Text title;
    public Text description;
    public Image[] icon;
    public Text[] priceText;
    public Color colorRed;
    public GameObject mainGO;
    public PanelGemsScript panelGems;
    public GameObject unlockGO;
    public GameObject loadGO;
    Animator myAnimator;
    /// <summary>
    /// Index stored by Show and read by RewardBoost and the three Buy methods to choose which
    /// counter grows. It keeps the last shown value after Hide.
    /// </summary>
    int currValue;
    GameSettingsScript settings;
    BoostScript boostScript;
    AdsManagerScript adsManager;
    void Awake(){
        myAnimator = mainGO.GetComponent<Animator>();
        settings = GameObject.Find("GameSettings").GetComponent<GameSettingsScript>();
        boostScript = GameObject.Find("Boost").GetComponent<BoostScript>();
        // AdsManager may be absent from the scene, leaving adsManager null; CheckVideo then keeps
        // the loading state shown, so the watch button that calls LaunchVideo never appears.
        if(GameObject.Find("AdsManager")) adsManager = GameObject.Find("AdsManager").GetComponent<AdsManagerScript>();
    }
    // Start is called before the first frame update
    void Start() {
        // Subscribing in Start and unsubscribing in OnDestroy keeps the static OnEscape event from
        // calling Hide on a destroyed panel. Escape runs Hide even when the panel is already
        // closed, which only deactivates mainGO again.
        PanelManagerScript.OnEscape += Hide;
    }
    void OnDestroy()
    {
        PanelManagerScript.OnEscape -= Hide;
    }
    void ChangeIcon(string str){
        // Every image in icon gets the same sprite, loaded by name from a Resources folder.
        for(int i=0;i<icon.Length;i++) icon[i].sprite = Resources.Load<Sprite>(str);
    }
    public void Show(int value){
        currValue = value;
        // Colors are reset to white first because the panel is reused. Without this, red from an
        // earlier Show with fewer diamonds would stay on a price that is now affordable.
        priceText[0].color = Color.white;
        priceText[1].color = Color.white;
        priceText[2].color = Color.white;

        if(value == 0){
        	title.text = LanguageScript.get_string(21);
			description.text = LanguageScript.get_string(68);
            ChangeIcon("shield");
        }
        else if(value == 1){
        	title.text = LanguageScript.get_string(22);
			description.text = LanguageScript.get_string(69);
            ChangeIcon("sleep");
        }
        else if(value == 2){
        	title.text = LanguageScript.get_string(23);
			description.text = LanguageScript.get_string(70);
            ChangeIcon("speed");
        }

        // The thresholds match the costs in BuySmall, BuyMedium and BuyBiggie. For example, with
        // 20 diamonds only the third price, 32, turns red.
        if(settings.MyDiamond < 7) priceText[0].color = colorRed;
        if(settings.MyDiamond < 18) priceText[1].color = colorRed;
        if(settings.MyDiamond < 32) priceText[2].color = colorRed;

        mainGO.SetActive(true);
        // Playing at normalized time 0 restarts the pop-up animation from its first frame on every
        // Show.
        myAnimator.Play("popUpPanelUpgrade",0,0f);

        Parameter[] parameters = {
            new Parameter("level", "small")
        };
        // Analytics events are sent only when LanguageScript.chinese is false, and the same guard
        // wraps every event in this class.
        if (LanguageScript.chinese == false) {
            FirebaseAnalytics.LogEvent("Show_boost",parameters);
        }

        // Starts the readiness poll, which keeps rescheduling itself until Hide cancels it.
        CheckVideo();
    }
    public void Hide(){
        // CancelInvoke drops the pending CheckVideo call; without it the poll would keep toggling
        // objects on a hidden panel.
        CancelInvoke();
        mainGO.SetActive(false);
    }
    public void RewardBoost(){
        // A rewarded view grants a single unit of the boost chosen by currValue, against 3, 9 or
        // 18 units for the diamond bundles.
        if(currValue == 0) {
            settings.MyShield ++;
            if (LanguageScript.chinese == false) {
                FirebaseAnalytics.LogEvent("rewarded_shield");
            }
        }
        else if(currValue == 1) {
            settings.MySleep ++;
            if (LanguageScript.chinese == false) {
                FirebaseAnalytics.LogEvent("rewarded_sleep");
            }
        }
        else if(currValue == 2) {
            settings.MySpeed ++;
            if (LanguageScript.chinese == false) {
                FirebaseAnalytics.LogEvent("rewarded_speed");
            }
        }
        boostScript.RefreshValue();
        Hide();
    }
    public void LaunchVideo(){
        // The panel switches to the loading state before the ad is requested. The CheckVideo loop
        // is still running, so within half a second it sets both objects again from
        // IsRewardedReady.
        loadGO.SetActive(true);
        unlockGO.SetActive(false);
        adsManager.ShowBoost(this);
    }
    public void CheckVideo(){
        print("yatta check video");
        if(adsManager && adsManager.IsRewardedReady()){
            print("yatta ready");
            loadGO.SetActive(false);
            unlockGO.SetActive(true);
        }
        else{//video 
            print("yatta NOT READY YET");
            loadGO.SetActive(true);
            unlockGO.SetActive(false);

        }
        // Re-arms itself by name every 0.5 seconds. Within this class, only the CancelInvoke in
        // Hide ends the loop.
        Invoke("CheckVideo",0.5f);
    }

    public void BuySmall(){
        // When the player has fewer than 7 diamonds, nothing is spent: the gems panel opens and
        // this panel closes.
        if(settings.MyDiamond < 7){
            panelGems.Show();
            Hide();
            return;
        }
        // The small bundle trades 7 diamonds for 3 units of the boost chosen by currValue, and its
        // event carries size "small".
        settings.MyDiamond -= 7;
        if(currValue == 0) {
            settings.MyShield += 3;
            Parameter[] parameters = {
                new Parameter("size", "small")
            };
            if (LanguageScript.chinese == false) {
                FirebaseAnalytics.LogEvent("emerald_shield",parameters);
            }
        }
        else if(currValue == 1) {
            settings.MySleep += 3;
            Parameter[] parameters = {
                new Parameter("size", "small")
            };
            if (LanguageScript.chinese == false) {
                FirebaseAnalytics.LogEvent("emerald_sleep",parameters);
            }
        }
        else if(currValue == 2) {
            settings.MySpeed += 3;
            Parameter[] parameters = {
                new Parameter("size", "small")
            };
            if (LanguageScript.chinese == false) {
                FirebaseAnalytics.LogEvent("emerald_speed",parameters);
            }
        }
        boostScript.RefreshValue();
        Hide();
    }

    public void BuyMedium(){
        if(settings.MyDiamond < 18){
            panelGems.Show();
            Hide();
            return;
        }
        // The medium bundle follows the same flow as BuySmall: 18 diamonds for 9 units, with size
        // "medium".
        settings.MyDiamond -= 18;
        if(currValue == 0) {
            settings.MyShield += 9;
            Parameter[] parameters = {
                new Parameter("size", "medium")
            };
            if (LanguageScript.chinese == false) {
                FirebaseAnalytics.LogEvent("emerald_shield",parameters);
            }
        }
        else if(currValue == 1) {
            settings.MySleep += 9;
            Parameter[] parameters = {
                new Parameter("size", "medium")
            };
            if (LanguageScript.chinese == false) {
                FirebaseAnalytics.LogEvent("emerald_sleep",parameters);
            }
        }
        else if(currValue == 2) {
            settings.MySpeed += 9;
            Parameter[] parameters = {
                new Parameter("size", "medium")
            };
            if (LanguageScript.chinese == false) {
                FirebaseAnalytics.LogEvent("emerald_speed",parameters);
            }
        }
        boostScript.RefreshValue();
        Hide();
    }

    public void BuyBiggie(){
        if(settings.MyDiamond < 32){
            panelGems.Show();
            Hide();
            return;
        }
        // The big bundle costs 32 diamonds for 18 units. For example, with 40 diamonds and
        // currValue 2, MyDiamond drops to 8 and MySpeed rises by 18.
        settings.MyDiamond -= 32;
        if(currValue == 0) {
            settings.MyShield += 18;
            Parameter[] parameters = {
                new Parameter("size", "big")
            };
            if (LanguageScript.chinese == false) {
                FirebaseAnalytics.LogEvent("emerald_shield",parameters);
            }
        }
        else if(currValue == 1) {
            settings.MySleep += 18;
            Parameter[] parameters = {
                new Parameter("size", "big")
            };
            if (LanguageScript.chinese == false) {
                FirebaseAnalytics.LogEvent("emerald_sleep",parameters);
            }
        }
        else if(currValue == 2) {
            settings.MySpeed += 18;
            Parameter[] parameters = {
                new Parameter("size", "big")
            };
            if (LanguageScript.chinese == false) {
                FirebaseAnalytics.LogEvent("emerald_speed",parameters);
            }
        }
        boostScript.RefreshValue();
        Hide();
    }
}

/*
 * Handles revival after the player dies mid-level. While the tutorial is unfinished, Show
 * schedules an automatic revive two seconds later. Otherwise, once the level timer is running, it
 * pops up the panel after 0.65 s with a three-second window. RezMe, ForceRez and Hide compete over
 * that window through the static isShow flag and CancelInvoke. A revive moves the player to the
 * nearest respawn point, while a timeout hands the death to LevelDataScript.ValidDeath. One free
 * revive, kept in the "freeRez" pref, takes the place of the three-diamond price.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PanelRezScript : MonoBehaviour
{

    public GameObject mainGO;
    public Image circle;
    public GameObject priceGO;
    public GameObject freeGO;
    public PanelGemsScript panelGems;
    public Animator animatorCircle;

    float animationTime;

    Animator myAnimator;
    LevelDataScript levelData;
    PlayerController playerController;
    Transform PlayerTransform;
    public MeshRenderer[] meshRenderer;
    public Transform[] allRespawn;
    public Animator arrowHelpAnim;
    public GameObject emeraldRez;
    public GameObject rewardedRez;
    bool rezAuto;
    GameSettingsScript settings;
    bool freeRez = false;
    bool tutoRez = false;
    AdsManagerScript adsManager;
    int countHide;

    public static bool isShow = false;

    float currSize = 1;
    // Use this for initialization

    private void Awake()
    {
        myAnimator = mainGO.GetComponent<Animator>();
        levelData = GameObject.Find("LevelData").GetComponent<LevelDataScript>();
        playerController = GameObject.Find("Voulpy").GetComponent<PlayerController>();
        PlayerTransform = playerController.transform;
        settings = GameObject.Find("GameSettings").GetComponent<GameSettingsScript>();
        // Every MeshRenderer under the AllRespawn object marks a respawn point, and its transform
        // is kept for FindNearest.
        meshRenderer = GameObject.Find("AllRespawn").GetComponentsInChildren<MeshRenderer>();
        allRespawn = new Transform[meshRenderer.Length];
        for (int i = 0; i < meshRenderer.Length; i++)
        {
            allRespawn[i] = meshRenderer[i].transform;
        }

        // The pref defaults to 1, so a fresh install starts with its free revive; on level 2 the
        // tutorial arrow also runs.
        if (PlayerPrefs.GetInt("freeRez", 1) == 1)
        {

            if (LevelDataScript.idlevel == 2) tutoRez = true;
            freeRez = true;
        }

        if (GameObject.Find("AdsManager"))
        {
            adsManager = GameObject.Find("AdsManager").GetComponent<AdsManagerScript>();
        }
        
    }

    void Start()
    {
        myAnimator.Play("hidePanel", 0, 0);
        // rezAuto depends on "tutoFinish", which the tutorial panel sets at its last step.
        if (PlayerPrefs.GetInt("tutoFinish", 0) == 0)
        {
            rezAuto = true;
        }

    }

    public void CancelAll()
    {
        CancelInvoke();
    }

    public void Show()
    {

        // The rewarded-ad button replaces the diamond button only when an ads manager exists, it
        // reports an ad ready and no free revive is left.
        if (adsManager && adsManager.IsRewardedReady() && !freeRez)
        {
            rewardedRez.SetActive(true);
            emeraldRez.SetActive(false);
        }
        else
        {
            rewardedRez.SetActive(false);
            emeraldRez.SetActive(true);
        }
        
        if (rezAuto)
        {
            Invoke("LateRez", 2);
            return;
        }

        if (levelData.TimerStart && levelData.GetTime() > 0)
        {
            isShow = true;
            Invoke("LateShow", 0.65f);
        }
        else//if died during intro
        {
            levelData.ValidDeath();
            playerController.FasterRez();
        }

    }

    public void LateRez()
    {
        RezMe();
    }

    void LateShow()
    {
        animatorCircle.enabled = true;
        animatorCircle.Play("turnCircle", 0, 0);
        myAnimator.Play("popUpPanelUpgrade", 0, 0);
        currSize = 1;
        animationTime = 0;
        // The three-second Invoke is the decision window: a revive calls CancelInvoke, and Hide
        // also returns early once isShow is cleared, so the timeout only takes effect if the
        // player does nothing.
        Invoke("Hide", 3);

        if (tutoRez)
        {
            arrowHelpAnim.Play("arrowForceUse");
        }
        if (freeRez)
        {
            priceGO.SetActive(false);
            freeGO.SetActive(true);
        }
        else
        {
            priceGO.SetActive(true);
            freeGO.SetActive(false);
        }
    }

    public void RewardedAds()
    {
        adsManager.ShowRez(this);
    }

    public void ForceRez()//for tuto
    {
        if (!LanguageScript.chinese)
        {
            Firebase.Analytics.FirebaseAnalytics.LogEvent("rewarded_rez");
        }
        // Cancelling the pending Hide keeps the death from being validated after the player has
        // been revived.
        CancelInvoke();
        myAnimator.Play("hidePanel", 0, 0);
        isShow = false;
        playerController.ForceRez(FindNearest());
    }

    public void RezMe()
    {
        // A paid revive costs 3 diamonds; with fewer and no free revive, the gems panel opens and
        // the revive panel stays up until its timeout.
        if (settings.MyDiamond >= 3 || freeRez)
        {
            if (!freeRez)
            {
                settings.MyDiamond -= 3;
                Firebase.Analytics.Parameter[] LaunchParameters = {
                    new Firebase.Analytics.Parameter("level", "" + LevelDataScript.idlevel)
                };
                if (!LanguageScript.chinese) Firebase.Analytics.FirebaseAnalytics.LogEvent("emerald_rez", LaunchParameters);
            }
            else if (!rezAuto)
            {
                // The free revive is spent once, by a revive the player chooses; the automatic one
                // before the tutorial ends leaves it.
                freeRez = false;
                PlayerPrefs.SetInt("freeRez", 0);
            }

            if (tutoRez)
            {
                arrowHelpAnim.Play("arrowTutoHide");
            }
            CancelInvoke();
            myAnimator.Play("hidePanel", 0, 0);
            isShow = false;
            playerController.ForceRez(FindNearest());

            //Analytics
            Firebase.Analytics.Parameter[] LaunchParameters2 = {
                new Firebase.Analytics.Parameter("level", "" + LevelDataScript.idlevel)
            };
            
            if (!LanguageScript.chinese) Firebase.Analytics.FirebaseAnalytics.LogEvent("Rez", LaunchParameters2);

        }
        else
        {
            panelGems.Show();
        }

    }

    /// <summary>
    /// Vector3.zero doubles as "nothing chosen yet", so the first point is always taken and later
    /// ones replace it only when strictly closer: distances 8, 3 and 5 give the point at 3. With no
    /// respawn points the result is Vector3.zero.
    /// </summary>
    Vector3 FindNearest()
    {
        Vector3 res = Vector3.zero;
        float distance;
        float distMin = -1;
        for (int i = 0; i < allRespawn.Length; i++)
        {
            distance = (allRespawn[i].position - PlayerTransform.position).magnitude;
            if (res == Vector3.zero || distMin > distance)
            {
                distMin = distance;
                res = allRespawn[i].position;
            }
        }
        return res;
    }

    public void Hide()
    {
        if (!isShow) return;
        if (tutoRez)
        {
            arrowHelpAnim.Play("arrowTutoHide");
        }
        // On every third timed-out panel in this component's life, the third, the sixth and so on,
        // ShowAd is called when an ads manager is present.
        countHide += 1;
        if(countHide % 3 == 0 && adsManager)
        {
            adsManager.ShowAd();
        }
        animatorCircle.enabled = false;
        isShow = false;
        myAnimator.Play("hidePanel", 0, 0);
        levelData.ValidDeath();
    }
}

/*
 * Keeps one run's state: a timer that Update advances while the run is started, not paused and not
 * finished, plus counters that other scripts raise through the small increment methods. Awake
 * looks up GameSettings, Boost and Voulpy by name, so those objects must exist when it wakes.
 * ResetFromPause zeroes everything and then notifies subscribers, and ValidDeath spends a life
 * before resetting both the run and the player.
 */
using UnityEngine;

/// <summary>
/// The level's run: its timer, its counts, the gold picked up and the TNT bonus. A reset restarts
/// the run; a confirmed death spends a life.
/// </summary>
public class LevelDataScript : MonoBehaviour
{
    public delegate void MultiDelegate();
    /// <summary>
    /// Handlers added with += run at the end of ResetFromPause. When there are none, the field is
    /// null and is skipped.
    /// </summary>
    public MultiDelegate myMultiDelegate;

    public int level;
    /// <summary>
    /// This is static so other scripts, such as MissionsLevelScript, can read the level without a
    /// reference; it holds the value of the last LevelDataScript to wake.
    /// </summary>
    public static int idlevel;

    public bool TimerStart;
    public bool levelFinish;
    public bool grounder;
    public PanelNoLifeScript panelNoLife;

    private float timer;
    private bool pause;
    private int gold;
    private int boxes;
    private int monsters;
    private int monstersTNT;
    private int monstersElement;
    private int bosses;

    private GameSettingsScript settings;
    private BoostScript boostScript;
    private PlayerController playerController;

    private void Awake()
    {
        // The copy is made once, so a later change to level does not reach idlevel.
        idlevel = level;
        settings = GameObject.Find("GameSettings").GetComponent<GameSettingsScript>();
        boostScript = GameObject.Find("Boost").GetComponent<BoostScript>();
        playerController = GameObject.Find("Voulpy").GetComponent<PlayerController>();
    }

    private void Update()
    {
        if (TimerStart && !pause && !levelFinish)
        {
            // For example, 60 frames of 1/60 s each add 1 s. Once levelFinish is set, the timer
            // stops growing but keeps its value.
            timer += Time.deltaTime;
        }
    }

    public void StartTimer()
    {
        TimerStart = true;
        boostScript.HideBoost();
    }

    public float GetTime()
    {
        return timer;
    }

    public void Pause(bool value)
    {
        pause = value;
    }

    /// <summary>
    /// gold counts only this run, while MyGold adds to the stored total and raises OnValueChange.
    /// For example, looting 5 with 100 stored gives 105.
    /// </summary>
    public void lootGold(int value, bool effect)
    {
        gold += value;
        settings.MyGold += value;
    }

    public void BoxExplode()
    {
        boxes++;
    }

    public void MonsterDead()
    {
        monsters++;
    }

    public void MonsterTNTDead()
    {
        monstersTNT++;
    }

    public void MonsterDeadElement()
    {
        monstersElement++;
    }

    public void BossDie()
    {
        bosses++;
    }

    public void RemoveGrounder()
    {
        grounder = false;
        playerController.activeGrounder = false;
    }

    /// <summary>
    /// The delegates fire last, so subscribers see counters already zeroed and the grounder already
    /// removed.
    /// </summary>
    public void ResetFromPause()
    {
        timer = 0;
        TimerStart = false;
        pause = false;
        gold = 0;
        boxes = 0;
        monsters = 0;
        monstersTNT = 0;
        monstersElement = 0;
        bosses = 0;

        RemoveGrounder();
        GrounderScript grounderScript = playerController.GetComponentInChildren<GrounderScript>();
        // This is null, and the reset is skipped, when the player has no GrounderScript child.
        if (grounderScript)
        {
            grounderScript.Reset();
        }

        if (myMultiDelegate != null)
        {
            myMultiDelegate();
        }
    }

    /// <summary>
    /// One life is spent and the run and the player restart; with no lives left the no-life popup
    /// opens over it.
    /// </summary>
    public void ValidDeath()
    {
        // MyLife defaults to 5 when no value is stored, so a first death leaves 4. Going from 1 to
        // 0 opens the no-life panel after both resets.
        settings.MyLife -= 1;
        ResetFromPause();
        playerController.ResetFromPause();
        if (settings.MyLife <= 0)
        {
            panelNoLife.Open();
        }
    }

    public void GoBackFromPause()
    {
        // Only stops the timer; the elapsed time and the counters are kept.
        TimerStart = false;
    }
}

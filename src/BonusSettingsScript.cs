/*
 * Keeps a persistent single instance holding per-level tables for the seagull, TNT and nitro
 * bonuses, and answers price, speed, duration and level-up queries using the player's current
 * bonus levels read from GameSettingsScript. Levels are 1-based: price and level-up thresholds use
 * index level minus one, current speed and duration sum every entry up to the level, and the next
 * values return the single entry at index level, which is the gain from one more level. The
 * GameSettings object must exist when the first instance wakes.
 */
using UnityEngine;

public class BonusSettingsScript : MonoBehaviour
{
    public enum bonus
    {
        fly, tnt, nitro
    }

    /// <summary>
    /// Length of every table; entry 0 is the value at level 1 and each later entry is the increment
    /// added by that level.
    /// </summary>
    public static int maxLevel = 8;

    int[] price;

    int[] speedSeagull;

    float[] durationSeagull;

    float[] useTnt;

    int[] speedNitro;

    float[] durationNitro;


    GameSettingsScript settings;

    static bool exist = false;




    void Awake()
    {
        if (!exist)
        {
            exist = true;
            DontDestroyOnLoad(this);
        }
        else
        {
            DestroyImmediate(gameObject);
            return;
        }

        // Looked up once; every query below reads bonus levels and counts through this reference.
        settings = GameObject.Find("GameSettings").GetComponent<GameSettingsScript>();

        // TNT at level 3 sums to 3 + 0.2 + 0.2 = 3.4.
        useTnt = new float[maxLevel];
        useTnt [0] = 3;
        useTnt [1] = 0.2f;
        useTnt [2] = 0.2f;
        useTnt [3] = 0.3f;
        useTnt [4] = 0.3f;
        useTnt [5] = 0.4f;
        useTnt [6] = 0.4f;
        useTnt [7] = 0.5f;


        // Nitro at level 2 gives speed 22 + 1 = 23 and duration 1.3 + 0.1 = 1.4.
        speedNitro = new int[maxLevel];
        speedNitro[0] = 22;
        speedNitro[1] = 1;
        speedNitro[2] = 1;
        speedNitro[3] = 1;
        speedNitro[4] = 1;
        speedNitro[5] = 1;
        speedNitro[6] = 1;
        speedNitro[7] = 1;

        durationNitro = new float[maxLevel];
        durationNitro[0] = 1.3f;
        durationNitro[1] = 0.1f;
        durationNitro[2] = 0.1f;
        durationNitro[3] = 0.1f;
        durationNitro[4] = 0.1f;
        durationNitro[5] = 0.1f;
        durationNitro[6] = 0.1f;
        durationNitro[7] = 0.1f;


        // Seagull at level 1 gives speed 24 and duration 2.3.
        speedSeagull = new int[maxLevel];
        speedSeagull[0] = 24;
        speedSeagull[1] = 1;
        speedSeagull[2] = 1;
        speedSeagull[3] = 1;
        speedSeagull[4] = 1;
        speedSeagull[5] = 1;
        speedSeagull[6] = 1;
        speedSeagull[7] = 1;

        durationSeagull = new float[maxLevel];
        durationSeagull[0] = 2.3f;
        durationSeagull[1] = 0.1f;
        durationSeagull[2] = 0.1f;
        durationSeagull[3] = 0.1f;
        durationSeagull[4] = 0.1f;
        durationSeagull[5] = 0.1f;
        durationSeagull[6] = 0.1f;
        durationSeagull[7] = 0.1f;


        // Cost to upgrade from the current level, not a running total: level 1 costs 5 and level 3
        // costs 100.
        price = new int[maxLevel];
        price[0] = 5;
        price[1] = 10;
        price[2] = 100;
        price[3] = 250;
        price[4] = 450;
        price[5] = 700;
        price[6] = 1000;
        price[7] = 1350;


    }




    // Use this for initialization
    void Start()
    {

    }


    /// <summary>
    /// Reads the price at the bonus's level minus one, for example seagull level 2 gives 10.
    /// </summary>
    public int GetPrice(bonus currBonus)
    {
        if (currBonus == bonus.fly)
        {
            return price[settings.MyLevelSeagull - 1];
        }
        else if (currBonus == bonus.tnt)
        {
            return price[settings.MyLevelTNT - 1];
        }
        else if (currBonus == bonus.nitro)
        {
            return price[settings.MyLevelNitro - 1];
        }

        return 0;
    }

    /// <summary>
    /// TNT has no speed table, so it falls through and returns 0.
    /// </summary>
    public int GetCurrSpeed(bonus currBonus)
    {
        int returnValue = 0;
        int multi = 0;
        if (currBonus == bonus.fly)
        {
            multi = settings.MyLevelSeagull;
            for (int i = 0; i < multi; i++)
            {
                returnValue += speedSeagull[i];
            }
        }
        else if (currBonus == bonus.nitro)
        {
            multi = settings.MyLevelNitro;
            for (int i = 0; i < multi; i++)
            {
                returnValue += speedNitro[i];
            }
        }

        return returnValue;
    }

    /// <summary>
    /// True once the current count from settings reaches the threshold for the bonus's current
    /// level; the comparison includes equality.
    /// </summary>
    public bool CanLevelUp(bonus currBonus)
    {
        if (currBonus == bonus.fly)
        {
            if (settings.GetCurrentSeagull() >= settings.levelUpRef[settings.MyLevelSeagull - 1])
                return true;
        }
        else if (currBonus == bonus.tnt)
        {
            if (settings.GetCurrentTNT() >= settings.levelUpRef[settings.MyLevelTNT - 1])
                return true;
        }
        else if (currBonus == bonus.nitro)
        {
            if (settings.GetCurrentNitro() >= settings.levelUpRef[settings.MyLevelNitro - 1])
                return true;
        }

        return false;
    }

    /// <summary>
    /// For TNT, the duration comes from the useTnt table.
    /// </summary>
    public float GetCurrDuration(bonus currBonus)
    {
        float returnValue = 0;
        int multi = 0;
        if (currBonus == bonus.fly)
        {
            multi = settings.MyLevelSeagull;
            for (int i = 0; i < multi; i++)
            {
                returnValue += durationSeagull[i];
            }
        }
        else if (currBonus == bonus.tnt)
        {
            multi = settings.MyLevelTNT;
            for (int i = 0; i < multi; i++)
            {
                returnValue += useTnt[i];
            }
        }
        else if (currBonus == bonus.nitro)
        {
            multi = settings.MyLevelNitro;
            for (int i = 0; i < multi; i++)
            {
                returnValue += durationNitro[i];
            }
        }

        return returnValue;
    }

    /// <summary>
    /// Returns only the next level's increment, for example seagull level 1 gives speedSeagull[1],
    /// which is 1.
    /// </summary>
    public int GetNextSpeed(bonus currBonus)
    {
        if (currBonus == bonus.fly)
            return speedSeagull[settings.MyLevelSeagull];
        else if (currBonus == bonus.nitro)
            return speedNitro[settings.MyLevelNitro];

        return 0;
    }

    /// <summary>
    /// Also an increment: TNT at level 1 gives useTnt[1], which is 0.2.
    /// </summary>
    public float GetNextDuration(bonus currBonus)
    {
        if (currBonus == bonus.fly)
            return durationSeagull[settings.MyLevelSeagull];
        else if (currBonus == bonus.tnt)
            return useTnt[settings.MyLevelTNT];
        else if (currBonus == bonus.nitro)
            return durationNitro[settings.MyLevelNitro];

        return 0;
    }
}

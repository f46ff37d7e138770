using UnityEngine;

/// <summary>
/// Persistent player totals, read from and written to PlayerPrefs directly; every change raises
/// OnValueChange.
/// </summary>
public class GameSettingsScript : MonoBehaviour
{
    public delegate void ValueChange();
    public static event ValueChange OnValueChange;

    /// <summary>
    /// Cards needed to pass each bonus level, indexed by level - 1.
    /// </summary>
    public int[] levelUpRef = { 10, 20, 50, 100, 200, 400, 800, 1000 };

    /// <summary>
    /// The run is a challenge.
    /// </summary>
    public bool challenge;

    static bool exist = false;

    void Awake()
    {
        if (!exist)
        {
            exist = true;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            DestroyImmediate(gameObject);
            return;
        }
    }

    public int MyGold { get { return Get("gold", 0); } set { Set("gold", value); } }
    public int MyDiamond { get { return Get("diamond", 0); } set { Set("diamond", value); } }
    public int MyLife { get { return Get("life", 5); } set { Set("life", value); } }
    public int MyStars { get { return Get("stars", 0); } set { Set("stars", value); } }
    public int MyMedalGold { get { return Get("medalGold", 0); } set { Set("medalGold", value); } }
    public int MySeagull { get { return Get("seagull", 0); } set { Set("seagull", value); } }
    public int MyTNT { get { return Get("tnt", 0); } set { Set("tnt", value); } }
    public int MyNitro { get { return Get("nitro", 0); } set { Set("nitro", value); } }
    public int MyShield { get { return Get("shield", 0); } set { Set("shield", value); } }
    public int MySleep { get { return Get("sleep", 0); } set { Set("sleep", value); } }
    public int MySpeed { get { return Get("speed", 0); } set { Set("speed", value); } }
    public int MyLevelSeagull { get { return Get("levelSeagull", 1); } set { Set("levelSeagull", value); } }
    public int MyLevelTNT { get { return Get("levelTNT", 1); } set { Set("levelTNT", value); } }
    public int MyLevelNitro { get { return Get("levelNitro", 1); } set { Set("levelNitro", value); } }

    public int GetCurrentSeagull()
    {
        return GetCurrent(MySeagull, MyLevelSeagull);
    }

    public int GetCurrentTNT()
    {
        return GetCurrent(MyTNT, MyLevelTNT);
    }

    public int GetCurrentNitro()
    {
        return GetCurrent(MyNitro, MyLevelNitro);
    }

    /// <summary>
    /// Cards held toward the next level: the total minus the cards spent on the levels already
    /// gained, e.g. 35 cards at level 3 give 35 - (10 + 20) = 5.
    /// </summary>
    int GetCurrent(int total, int level)
    {
        for (int i = 0; i < level - 1; i++)
        {
            total -= levelUpRef[i];
        }
        return total;
    }

    int Get(string key, int def)
    {
        return PlayerPrefs.GetInt(key, def);
    }

    void Set(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        if (OnValueChange != null)
            OnValueChange();
    }
}

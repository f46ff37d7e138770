using UnityEngine;

/// <summary>
/// The three missions of a level, the same for every level: {text index, target}; the progress is
/// kept in PlayerPrefs as mission_&lt;level&gt;_&lt;slot&gt;.
/// </summary>
public class MissionsDataScript : MonoBehaviour
{
    public string[] textMissions = { "Kill monsters with TNT", "Kill monsters with the decor" };

    private static int[][] missions =
    {
        new int[] { 0, 3 },
        new int[] { 1, 1 },
        new int[] { 0, 10 }
    };

    /// <summary>
    /// Returns {text index, target, progress}.
    /// </summary>
    public int[] GetBackMission(int slot, int level)
    {
        return new int[] { missions[slot][0], missions[slot][1], PlayerPrefs.GetInt("mission_" + level + "_" + slot, 0) };
    }
}

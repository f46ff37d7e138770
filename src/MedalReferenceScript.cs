using UnityEngine;

/// <summary>
/// The gold, silver and bronze medal times of levels 1-16, in seconds.
/// </summary>
public class MedalReferenceScript : MonoBehaviour
{
    private static int[][] timers =
    {
        new int[] { 30, 40, 50 }, // level 1
        new int[] { 35, 45, 55 }, // level 2
        new int[] { 40, 50, 60 }, // level 3
        new int[] { 45, 55, 65 }, // level 4
        new int[] { 50, 60, 70 }, // level 5
        new int[] { 55, 65, 75 }, // level 6
        new int[] { 60, 70, 80 }, // level 7
        new int[] { 65, 75, 85 }, // level 8
        new int[] { 70, 80, 90 }, // level 9
        new int[] { 75, 85, 95 }, // level 10
        new int[] { 80, 90, 100 }, // level 11
        new int[] { 85, 95, 105 }, // level 12
        new int[] { 90, 100, 110 }, // level 13
        new int[] { 95, 105, 115 }, // level 14
        new int[] { 100, 110, 120 }, // level 15
        new int[] { 105, 115, 125 } // level 16
    };

    public int[] GetTimer(int level)
    {
        return timers[level - 1];
    }
}

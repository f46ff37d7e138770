using UnityEngine;

/// <summary>
/// The three challenge goal times of levels 1-16, in seconds; shorter than the medal times.
/// </summary>
public class ChallengeReferenceScript : MonoBehaviour
{
    private static int[][] timers =
    {
        new int[] { 20, 25, 30 }, // level 1
        new int[] { 25, 30, 35 }, // level 2
        new int[] { 30, 35, 40 }, // level 3
        new int[] { 35, 40, 45 }, // level 4
        new int[] { 40, 45, 50 }, // level 5
        new int[] { 45, 50, 55 }, // level 6
        new int[] { 50, 55, 60 }, // level 7
        new int[] { 55, 60, 65 }, // level 8
        new int[] { 60, 65, 70 }, // level 9
        new int[] { 65, 70, 75 }, // level 10
        new int[] { 70, 75, 80 }, // level 11
        new int[] { 75, 80, 85 }, // level 12
        new int[] { 80, 85, 90 }, // level 13
        new int[] { 85, 90, 95 }, // level 14
        new int[] { 90, 95, 100 }, // level 15
        new int[] { 95, 100, 105 } // level 16
    };

    public int[] GetTimer(int level)
    {
        return timers[level - 1];
    }
}

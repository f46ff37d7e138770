using UnityEngine;

/// <summary>
/// Panel offering to unlock a level.
/// </summary>
public class UnlockLevelScript : MonoBehaviour
{
    public int level;
    public GameObject mainGO;

    /// <summary>
    /// Unlocks the level without charge, after a rewarded video.
    /// </summary>
    public void ForceBuy()
    {
        PlayerPrefs.SetInt("unlock_" + level, 1);
    }

    public void Close()
    {
        mainGO.SetActive(false);
    }
}

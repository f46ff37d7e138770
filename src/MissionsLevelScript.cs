using UnityEngine;

/// <summary>
/// Counts kills toward the level's missions; a mission that reaches its target is validated and
/// stored as level_&lt;level&gt;_&lt;slot&gt; = 1.
/// </summary>
public class MissionsLevelScript : MonoBehaviour
{
    public int[] missionsValided = new int[3];

    private MissionsDataScript missionsData;

    private void Awake()
    {
        missionsData = GameObject.Find("MissionsData").GetComponent<MissionsDataScript>();
    }

    // LevelDataScript.idlevel is set in its Awake, so it is read here.
    private void Start()
    {
        for (int i = 0; i < missionsValided.Length; i++)
        {
            missionsValided[i] = PlayerPrefs.GetInt("level_" + LevelDataScript.idlevel + "_" + i, 0);
        }
    }

    public void MonsterTNTDead()
    {
        CountMission(0);
    }

    public void MonsterDeadElement()
    {
        CountMission(1);
    }

    private void CountMission(int kind)
    {
        int level = LevelDataScript.idlevel;
        for (int slot = 0; slot < missionsValided.Length; slot++)
        {
            int[] mission = missionsData.GetBackMission(slot, level);
            if (mission[0] != kind || missionsValided[slot] == 1) continue;

            int progress = mission[2] + 1;
            PlayerPrefs.SetInt("mission_" + level + "_" + slot, progress);
            if (progress >= mission[1])
            {
                missionsValided[slot] = 1;
                PlayerPrefs.SetInt("level_" + level + "_" + slot, 1);
            }
        }
    }
}

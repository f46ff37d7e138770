using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Level launch panel; holds the leaderboard texts filled by GooglePlayGamesScript.
/// </summary>
public class LaunchLevelScript : MonoBehaviour
{
    public Text boardScore_name;
    public Text boardScore_time;
}

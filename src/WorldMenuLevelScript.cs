using UnityEngine;

/// <summary>
/// A level entry of the world menu.
/// </summary>
public class WorldMenuLevelScript : MonoBehaviour
{
    public int level;
}

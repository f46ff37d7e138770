using UnityEngine;

/// <summary>
/// A breakable box: an explosion breaks it once and counts it.
/// </summary>
public class BoxScript : MonoBehaviour
{
    private LevelDataScript levelData;
    private bool broken;

    private void Awake()
    {
        levelData = GameObject.Find("LevelData").GetComponent<LevelDataScript>();
    }

    public void Explode()
    {
        if (broken) return;
        broken = true;
        levelData.BoxExplode();
        gameObject.SetActive(false);
    }
}

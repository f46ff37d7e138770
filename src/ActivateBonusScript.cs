using UnityEngine;

/// <summary>
/// The TNT pickup: the player's touch gives the bonus and hides it until Reset.
/// </summary>
public class ActivateBonusScript : MonoBehaviour
{
    public GameObject model;

    private LevelDataScript levelData;
    private bool taken;

    private void Awake()
    {
        levelData = GameObject.Find("LevelData").GetComponent<LevelDataScript>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player" && !taken)
        {
            levelData.grounder = true;
            other.GetComponent<PlayerController>().activeGrounder = true;
            other.GetComponentInChildren<GrounderScript>().GetGrounder();
            model.SetActive(false);
            taken = true;
        }
    }

    public void Reset()
    {
        model.SetActive(true);
        taken = false;
    }
}

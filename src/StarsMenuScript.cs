/*
 * Swaps this image to the stars sprite from Resources when the stored flag is 1, taking level from
 * worldMenu. For example, level 3 with mission 2 reads the key level_3_2.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarsMenuScript : MonoBehaviour
{
    public int level;
    public int mission;
    public Image myImage;
    public WorldMenuLevelScript worldMenu;

    private void Awake()
    {
        level = worldMenu.level;
        if (PlayerPrefs.GetInt("level_" + level + "_" + mission, 0) == 1)
        {
            myImage = gameObject.GetComponent<Image>();
            myImage.sprite = Resources.Load<Sprite>("stars");
        }
    }

    private void Start()
    {
    }
}

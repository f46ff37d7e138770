/*
 * Opens one of three bonus pop-ups by index and closes them together. RemoveGameobject plays the
 * close clip on each active pop-up, turns the controller canvas back on and makes the jump image
 * fully transparent. LateHide then deactivates all three panels three seconds later.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelBonusManagerScript : MonoBehaviour
{
    public GameObject[] panels;
    public Animator[] animator;

    Image jumpImg;

    GameObject controller;

    void Awake()
    {
        jumpImg = GameObject.Find("jump").GetComponent<Image>();
        controller = GameObject.Find("Canvas_controller");
    }

	void Start()
    {
	}

    void Update()
    {

    }

    /// <summary>
    /// Only animators that are active and enabled are told to play the clip; the others are
    /// skipped.
    /// </summary>
    public void RemoveGameobject()
    {
        if (animator[0].isActiveAndEnabled)
        {
            animator[0].Play("ClosePopBonus");
        }
        if (animator[1].isActiveAndEnabled)
        {
            animator[1].Play("ClosePopBonus");
        }
        if (animator[2].isActiveAndEnabled)
        {
            animator[2].Play("ClosePopBonus");
        }

        controller.SetActive(true);
        jumpImg.color = new Color(0, 0, 0, 0);

        // The delay gives the close clips time to play before the panels are switched off.
        Invoke("LateHide", 3f);
    }

    public void ShowNitroPanel()
    {
        panels[2].SetActive(true);
    }

    public void ShowTntPanel()
    {
        panels[1].SetActive(true);
    }

    public void ShowPlaneurPanel()
    {
        panels[0].SetActive(true);
    }

    void LateHide()
    {
        panels[0].SetActive(false);
        panels[1].SetActive(false);
        panels[2].SetActive(false);
    }
}

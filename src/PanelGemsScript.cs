/*
 * Shows the gem shop popup by restarting its open animation from the first frame, then activating
 * the panel.
 */
using UnityEngine;

/// <summary>
/// Gem shop popup.
/// </summary>
public class PanelGemsScript : MonoBehaviour
{
    public GameObject mainGO;

    Animator myAnimator;

    void Awake()
    {
        myAnimator = mainGO.GetComponent<Animator>();
    }

    public void Show()
    {
        myAnimator.Play("popUpPanelUpgrade", 0, 0);
        mainGO.SetActive(true);
    }
}

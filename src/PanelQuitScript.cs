/*
 * Confirms quitting: each Escape press replays the pop-up and shows the panel, Close hides it and
 * CloseAppli calls Application.Quit.
 */
using UnityEngine;

public class PanelQuitScript : MonoBehaviour
{
    public GameObject mainGO;

    Animator myAnimator;

    void Awake()
    {
        myAnimator = mainGO.GetComponent<Animator>();
    }
    // Use this for initialization
    void Start()
    {

    }

    public void Show()
    {
        myAnimator.Play("popUpPanelUpgrade", 0, 0);
        mainGO.SetActive(true);
    }

    public void Close()
    {
        mainGO.SetActive(false);
    }

    public void CloseAppli()
    {
        Application.Quit();
    }

    // Update is called once per frame
    void Update()
    {
        // Escape shows the panel even when it is already up, which restarts the pop-up animation
        // from its first frame.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Show();
        }
    }
}

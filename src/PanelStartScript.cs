using UnityEngine;

/// <summary>
/// Intro panel; closing only plays its exit animation.
/// </summary>
public class PanelStartScript : MonoBehaviour
{
    public Animator goPanel;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void ClosePanel()
    {
        goPanel.Play("PanelStartGoOut");
    }
}

using UnityEngine;

/// <summary>
/// Tracks whether a popup is open and relays the Escape key to the panels listening.
/// </summary>
public class PanelManagerScript : MonoBehaviour
{
    public static bool open;

    public delegate void EscapeAction();
    public static event EscapeAction OnEscape;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (OnEscape != null)
                OnEscape();
        }
    }
}

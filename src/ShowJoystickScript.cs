using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows or hides the joystick base and thumb images together by toggling their enabled flags.
/// </summary>
public class ShowJoystickScript : MonoBehaviour
{
    public Image joystick, thumb;

    // Use this for initialization
    private void Start()
    {
    }

    public void ShowAll()
    {
        joystick.enabled = true;
        thumb.enabled = true;
    }

    public void HideAll()
    {
        joystick.enabled = false;
        thumb.enabled = false;
    }
}

// Stand-in for the EasyTouch controls asset: a joystick and a touch pad whose events the host invokes.
using UnityEngine;
using UnityEngine.Events;

public class ETCJoystick : MonoBehaviour
{
    public UnityEvent<Vector2> onMove = new UnityEvent<Vector2>();
}

public class ETCTouchPad : MonoBehaviour
{
    public UnityEvent onTouchStart = new UnityEvent();
}

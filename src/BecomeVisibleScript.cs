/*
 * Turns the linked crab script on only while this renderer is visible, unless that script is
 * marked disabled.
 */
using UnityEngine;

public class BecomeVisibleScript : MonoBehaviour
{

    public CrabeScript crabeScript;


    void Awake()
    {
    }
    // Use this for initialization
    void Start()
    {

    }



    void OnBecameVisible()
    {
        if (crabeScript.disabled)
            return;
        crabeScript.enabled = true;
    }

    void OnBecameInvisible()
    {
        crabeScript.enabled = false;
    }
}

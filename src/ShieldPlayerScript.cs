/*
 * Turns a shield object on and off and records its state in the static active flag, so every
 * instance and every isOn call report one shared value.
 */
using UnityEngine;

public class ShieldPlayerScript : MonoBehaviour
{
    public static bool active = false;
    public GameObject shieldGO;

    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }

    public void ActiveShield()
    {
        active = true;
        shieldGO.SetActive(true);
    }

    public bool isOn()
    {
        return active;
    }

    public void RemoveShield()
    {
        active = false;
        shieldGO.SetActive(false);
    }
}

using UnityEngine;

/// <summary>
/// A kill zone: while enabled, the player's touch is a hit.
/// </summary>
public class TriggerKillScript : MonoBehaviour
{
    // Triggers reach disabled scripts too, hence the enabled check.
    private void OnTriggerEnter(Collider other)
    {
        if (enabled && other.tag == "Player")
        {
            other.GetComponent<PlayerController>().hit(true, transform.name);
        }
    }
}

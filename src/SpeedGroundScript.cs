/*
 * One-shot boost pad. The first Player-tagged object to enter plays the sound, calls
 * BoostGroundSpeed on its PlayerController and plays activateBoost on every ground animator.
 * onlyOnce is never reset, so later entries are ignored.
 */
using UnityEngine;

public class SpeedGroundScript : MonoBehaviour
{
    public AudioSource clipSpeed;
    public Animator[] animGround;
    private bool onlyOnce;

    // Use this for initialization
    private void Start()
    {
    }

    private void OnTriggerEnter(Collider other)
    {
        if (onlyOnce)
        {
            return;
        }
        if (other.gameObject.tag == "Player")
        {
            clipSpeed.Play();
            onlyOnce = true;
            other.GetComponent<PlayerController>().BoostGroundSpeed();
            for (int i = 0; i < animGround.Length; i++)
            {
                animGround[i].Play("activateBoost");
            }
        }
    }
}

/*
 * Plays a leaf particle burst and a shake animation whenever a Player-tagged object enters or
 * leaves this trigger, using the stronger clip when strong is set.
 */
using UnityEngine;

public class ShakeDecorScript : MonoBehaviour
{
    public bool strong;
    public ParticleSystem leaf;
    private Animator anim;

    private void Awake()
    {
        anim = GetComponent<Animator>();
    }

    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            AnimElement();
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            AnimElement();
        }
    }

    /// <summary>
    /// The Animator must contain states named StrongShake and ShakeElement, and leaf must be
    /// assigned.
    /// </summary>
    private void AnimElement()
    {
        leaf.Play();
        if (strong)
            anim.Play("StrongShake");
        else
            anim.Play("ShakeElement");
    }
}

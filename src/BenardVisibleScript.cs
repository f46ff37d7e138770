/*
 * On becoming visible it waits three seconds, plays "Emergence", then one second later pops the
 * chat image; becoming invisible cancels this and hides both.
 */
using UnityEngine;
using System.Collections;

public class BenardVisibleScript : MonoBehaviour
{

    public Animator myAnimator;
    public Animator imageAnim;
    public float delai = 1;
    // Use this for initialization
    void Start()
    {

    }

    void OnBecameVisible()
    {
        print("visible");
        // Stopping before restarting keeps two visibility events from running overlapping
        // sequences.
        StopCoroutine("LateVisible");
        StartCoroutine("LateVisible");
    }

    void OnBecameInvisible()
    {
        print("INVI");
        StopCoroutine("LateVisible");
        myAnimator.Play("Disappearance");
        imageAnim.Play("hideChat");
    }

    IEnumerator LateVisible()
    {
        yield return new WaitForSeconds(3);
        myAnimator.Play("Emergence");
        yield return new WaitForSeconds(1);
        imageAnim.Play("popChat");

    }
}

/*
 * Plays a hammer strike in an endless loop. Update starts Hit whenever canHit is true, and Hit
 * clears that flag first so only one strike runs at a time. A strike plays particles at 0.4 s and
 * hides the trail at 0.6 s. It sets recharge at 1.6 s and allows the next strike after another
 * speed seconds, so speed 1 gives a 2.6 s cycle.
 */
using UnityEngine;
using System.Collections;

public class HammerScript : MonoBehaviour {

	public Animator myAnimator;
	public ParticleSystem groundParticles;

	private bool canHit = true;

	public TrailRenderer trail;

	public float speed = 1f;

	// Use this for initialization
	void Start () {
		print (transform.name);

	}
	
	// Update is called once per frame
	void Update () {
		if(canHit){
			StartCoroutine("Hit");
		}
	}

	IEnumerator Hit(){
		canHit = false;

		trail.enabled=true;
		
		myAnimator.Play("hit");
		myAnimator.SetBool("recharge",false);

		yield return new WaitForSeconds(0.4f);

		groundParticles.Play();

		yield return new WaitForSeconds(0.2f);

		trail.enabled=false;

		yield return new WaitForSeconds(1f);
		myAnimator.SetBool("recharge",true);

		yield return new WaitForSeconds(speed);
		canHit = true;
	}
	void OnTriggerEnter(Collider other) {
		if(other.tag == "Player"){
			// Any player touching the trigger is hit, whatever phase the strike is in.
			other.GetComponent<PlayerController>().hit(true, transform.name);
		}
	}
}

/*
 * Repeats a hammer strike from FixedUpdate, paused while mySleep reports sleep. Each strike
 * enables the boxKill trigger, plays particles after 0.2 s and hides the trail at 0.4 s. It
 * disables the trigger and fades to idle at 1.4 s, and allows the next strike speed seconds later.
 */
using UnityEngine;
using System.Collections;

public class HammerTwoScript : MonoBehaviour {
	
	public Animator myAnimator;
	public ParticleSystem groundParticles;
	
	public TrailRenderer trail;
	
	public float speed = 1f;

	public ParticleSystem partciclesSleep;
	public TriggerKillScript boxKill;
	public SleepScript mySleep;
	private bool sleep;
	
	// Use this for initialization
	void Start () {
		
	}

	void FixedUpdate(){
		
		// While asleep, no new strike starts, but a running Hit coroutine still completes.
		if(mySleep.sleep){
			return;
		}		

		if(canHit){
			StartCoroutine("Hit");
		}
	}
	
	private bool canHit = true;
	IEnumerator Hit(){

		boxKill.enabled = true;
		// Cleared at once so the following FixedUpdate calls do not start overlapping strikes.
		canHit = false;
		
		trail.enabled=true;
		
		myAnimator.Play("HammerHit");
		
		yield return new WaitForSeconds(0.2f);
		
		groundParticles.Play();
		
		yield return new WaitForSeconds(0.2f);
		
		trail.enabled=false;
		
		yield return new WaitForSeconds(1f);
		boxKill.enabled = false;
		myAnimator.CrossFade("HammerIdle",3f);
		
		yield return new WaitForSeconds(speed);
		canHit = true;
	}
}

/*
 * Spins a blade by playing one of two animator states chosen by dirRotate, at a playback speed
 * taken from the speed field in Awake.
 */
using UnityEngine;

public class BladeBoatScript : MonoBehaviour {

	public float speed = 1;
	public enum direction
	{
		left, right
	}

	public direction dirRotate;

	Animator myAnimator;
	string animLeft = "bladeBoatRotate";
	string animRight = "bladeRotateRight";

	void Awake()
	{
		myAnimator = GetComponent<Animator> ();
		myAnimator.speed = speed;
	}

	// Use this for initialization
	void Start () {

		if (dirRotate == direction.left)
			myAnimator.Play (animLeft);
		else
			myAnimator.Play (animRight);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}

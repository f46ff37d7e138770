/*
 * Turns on the Animator of the same object time seconds after Start, unless its SleepScript
 * reports sleep at that moment.
 */
using UnityEngine;

public class DelayAnimatorScript : MonoBehaviour
{
	public float time;

	public SleepScript sleepScript;

	private Animator myAnim;

	private void Awake()
	{
		sleepScript = GetComponent<SleepScript>();
		myAnim = GetComponent<Animator>();
	}

	private void Start()
	{
		Invoke("DelayAnim", time);
	}

	private void DelayAnim()
	{
		if (sleepScript.sleep)
		{
			return;
		}
		myAnim.enabled = true;
	}

	private void Update()
	{
	}
}

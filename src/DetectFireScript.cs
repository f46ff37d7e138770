/*
 * Calls Fire on the PlayerParticlesScript of each Player-tagged collider entering this trigger.
 */
using UnityEngine;

public class DetectFireScript : MonoBehaviour
{
	private void Start()
	{
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "Player")
		{
			other.GetComponent<PlayerParticlesScript>().Fire();
		}
	}
}

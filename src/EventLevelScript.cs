/*
 * Counts ActionEvent calls. Once actionRequired is reached, each further call schedules
 * ReactionEvent after delai seconds, which plays the portal clip at the camera, activates rewards
 * and plays playAnim.
 */
using UnityEngine;

public class EventLevelScript : MonoBehaviour
{
	public GameObject rewards;

	public int delai;

	public AudioClip clipPortal;

	public Animator myAnim;

	public string playAnim;

	private int actionReceived;

	public int actionRequired = 3;

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void ActionEvent()
	{
		actionReceived++;
		if (actionReceived >= actionRequired)
		{
			Invoke("ReactionEvent", delai);
		}
	}

	public void ReactionEvent()
	{
		AudioSource.PlayClipAtPoint(clipPortal, Camera.main.transform.position, 0.5f);
		if (rewards)
		{
			rewards.SetActive(true);
		}
		if (myAnim)
		{
			myAnim.Play(playAnim);
		}
	}
}

/*
 * Empty component whose Start and Update methods contain no code.
 */
using UnityEngine;

public class EndLevelScript : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}

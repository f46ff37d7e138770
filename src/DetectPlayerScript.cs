/*
 * Empty component: its Start and Update methods do nothing.
 */
using UnityEngine;

public class DetectPlayerScript : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}

/*
 * Holds element and prefab arrays and a disable flag; every method body is empty.
 */
using UnityEngine;

public class EnableSceneScript : MonoBehaviour
{
	public GameObject[] element;

	public GameObject[] prefab;

	public bool disable;

	private void Awake()
	{
	}

	public void EnableObject()
	{
	}

	public void DisableObject()
	{
	}

	public void Start()
	{
	}
}

/*
 * ExtractMesh moves every MeshRenderer under this object, including one on this object itself, to
 * be a child of target, and keeps them in allItem.
 */
using UnityEngine;

public class ExtractMeshScript : MonoBehaviour
{
	public GameObject target;

	public MeshRenderer[] allItem;

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void ExtractMesh()
	{
		allItem = transform.GetComponentsInChildren<MeshRenderer>();
		for (int i = 0; i < allItem.Length; i++)
		{
			allItem[i].transform.parent = target.transform;
		}
	}
}

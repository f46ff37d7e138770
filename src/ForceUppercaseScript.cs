using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Uppercases the text once at start; later changes keep their case.
/// </summary>
public class ForceUppercaseScript : MonoBehaviour
{
	private void Awake()
	{
	}

	private void Start()
	{
		Text component = GetComponent<Text>();
		component.text = component.text.ToUpper();
	}

	private void Update()
	{
	}
}

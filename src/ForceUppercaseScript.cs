/*
 * Converts the sibling Text component's content to upper case once at Start; later text changes
 * are not affected.
 */
using UnityEngine;
using UnityEngine.UI;

public class ForceUppercaseScript : MonoBehaviour
{
	private void Awake()
	{
	}

	private void Start()
	{
		Text myText = GetComponent<Text>();
		myText.text = myText.text.ToUpper();
	}

	private void Update()
	{
	}
}

/*
 * Shows one GameSettingsScript value, chosen by myType, in the sibling Text, optionally followed
 * by addString. While enabled, it re-renders on every static OnValueChange event.
 */
using UnityEngine;
using UnityEngine.UI;

public class FollowValueScript : MonoBehaviour
{
	public enum type
	{
		gold,
		diamond,
		life,
		stars,
		medalGold
	}

	public type myType;

	public string addString;

	public bool isTarget;

	public int target;

	public Color targetColor;

	public Image validIcon;

	private Text myText;

	private GameSettingsScript settings;

	private void Awake()
	{
		settings = GameObject.Find("GameSettings").GetComponent<GameSettingsScript>();
		myText = GetComponent<Text>();
	}

	private void Start()
	{
	}

	private void OnEnable()
	{
		// Refreshing right after subscribing covers changes made while disabled.
		GameSettingsScript.OnValueChange += ChangeText;
		ChangeText();
	}

	private void OnDisable()
	{
		// Unsubscribing on disable stops the static event from calling into a disabled or
		// destroyed label.
		GameSettingsScript.OnValueChange -= ChangeText;
	}

	public void ChangeText()
	{
		int value = 0;
		if (myType == type.gold)
		{
			value = settings.MyGold;
		}
		else if (myType == type.diamond)
		{
			value = settings.MyDiamond;
		}
		else if (myType == type.life)
		{
			value = settings.MyLife;
		}
		else if (myType == type.stars)
		{
			value = settings.MyStars;
		}
		else if (myType == type.medalGold)
		{
			value = settings.MyMedalGold;
		}
		myText.text = value + string.Empty;
		if (!string.IsNullOrEmpty(addString))
		{
			myText.text += addString;
		}
		// When a target is set and reached, the check icon replaces the number; for example,
		// target 3 with 3 stars hides the text.
		if (isTarget && value >= target)
		{
			validIcon.enabled = true;
			myText.text = string.Empty;
		}
	}
}

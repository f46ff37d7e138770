/*
 * Runs a seven-day gift cycle kept in PlayerPrefs. LastDayGift holds the index of the next gift,
 * and timeReward holds when that gift can be claimed, stored as DateTime.ToBinary text. Awake
 * loads both and schedules the very first gift 20 minutes out. Start and each resume call
 * RefreshText, which opens the panel once that time has passed. ClaimReward grants the day's
 * items, schedules the next gift and advances the index, wrapping after day 6.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DailyGiftScript : MonoBehaviour
{
	public Image[] backgroundImage;

	public Text[] dayText;

	public GameObject mainGO;

	public Color colorOrange;

	public GameObject[] gifts;

	private DateTime timeReward;

	private Animator myAnimator;

	private GameSettingsScript settings;

	private int lastDay;

	private void Awake()
	{
		Reset();
	}

	private void Reset()
	{
		lastDay = PlayerPrefs.GetInt("LastDayGift", 0);
		myAnimator = mainGO.GetComponent<Animator>();
		settings = GameObject.Find("GameSettings").GetComponent<GameSettingsScript>();
		if (PlayerPrefs.GetInt("firstDailyGift", 0) == 0)
		{
			PlayerPrefs.SetInt("firstDailyGift", 1);
			FirstCard();
		}
		else
		{
			RefreshTimer();
		}
	}

	private void FirstCard()
	{
		// Deleting the key makes ReadTimestamp fall back to now plus 20 minutes.
		PlayerPrefs.DeleteKey("timeReward");
		timeReward = ReadTimestamp("timeReward", UnbiasedTime.Instance.Now().AddMinutes(20.0));
		WriteTimestamp("timeReward", timeReward);
	}

	private void NewCard()
	{
		PlayerPrefs.DeleteKey("timeReward");
		// At 14:35:20 this gives 9 h, 24 min and 40 s, which lands on the next midnight of the
		// local clock.
		int hours = 24 - DateTime.Now.Hour - 1;
		int minutes = 60 - DateTime.Now.Minute - 1;
		int seconds = 60 - DateTime.Now.Second;
		timeReward = ReadTimestamp("timeReward", UnbiasedTime.Instance.Now().AddHours(hours).AddMinutes(minutes).AddSeconds(seconds));
		WriteTimestamp("timeReward", timeReward);
	}

	private void Start()
	{
		RefreshText();
	}

	private void RefreshTimer()
	{
		// With no stored time, the reward is due immediately.
		timeReward = ReadTimestamp("timeReward", UnbiasedTime.Instance.Now());
	}

	public void Show()
	{
		myAnimator.Play("popUpPanelUpgrade", 0, 0f);
		for (int i = 0; i < dayText.Length; i++)
		{
			dayText[i].text = LanguageScript.get_string(116) + " " + (i + 1);
			backgroundImage[i].enabled = false;
		}
		// lastDay runs 0 to 6, so both arrays need seven entries.
		dayText[lastDay].text = LanguageScript.get_string(117);
		backgroundImage[lastDay].enabled = true;
		mainGO.SetActive(true);
	}

	private void OnApplicationPause(bool paused)
	{
		if (paused)
		{
			WriteTimestamp("timeReward", timeReward);
		}
		else
		{
			Reset();
			RefreshTimer();
			RefreshText();
		}
	}

	public void ClaimReward()
	{
		NewCard();
		gifts[lastDay].SetActive(true);
		switch (lastDay)
		{
		case 0:
			settings.MyGold += 100;
			break;
		case 1:
			settings.MySeagull += 30;
			break;
		case 2:
			settings.MyTNT += 30;
			break;
		case 3:
			settings.MyNitro += 30;
			break;
		case 4:
			settings.MyGold += 100;
			break;
		case 5:
			settings.MyDiamond += 10;
			break;
		case 6:
			settings.MyShield += 3;
			settings.MySleep += 3;
			settings.MySpeed += 3;
			break;
		}
		lastDay++;
		if (lastDay >= 7)
		{
			lastDay = 0;
		}
		PlayerPrefs.SetInt("LastDayGift", lastDay);
		mainGO.SetActive(false);
	}

	private void OnApplicationQuit()
	{
		WriteTimestamp("timeReward", timeReward);
	}

	public void RefreshText()
	{
		TimeSpan timeSpan = timeReward - UnbiasedTime.Instance.Now();
		if (timeSpan.TotalSeconds > 0.0)
		{
			return;
		}
		// Missing the claim by more than a day (86400 s) restarts the cycle at day 0; for example,
		// a reward due 30 h ago gives -108000 s.
		if (timeSpan.TotalSeconds < -86400.0)
		{
			lastDay = 0;
			PlayerPrefs.SetInt("LastDayGift", lastDay);
			PlayerPrefs.DeleteKey("timeReward");
			timeReward = ReadTimestamp("timeReward", UnbiasedTime.Instance.Now());
			Show();
		}
		else
		{
			Show();
		}
	}

	private DateTime ReadTimestamp(string key, DateTime defaultValue)
	{
		long binary = Convert.ToInt64(PlayerPrefs.GetString(key, "0"));
		// The stored default "0" marks a missing key.
		if (binary == 0)
		{
			return defaultValue;
		}
		return DateTime.FromBinary(binary);
	}

	private void WriteTimestamp(string key, DateTime time)
	{
		PlayerPrefs.SetString(key, time.ToBinary().ToString());
	}
}

/*
 * Runs a daily shop of three cards. A deadline at the next local midnight is kept in PlayerPrefs
 * as a binary DateTime; when it passes, NewCard draws three cards, saves their names and raises
 * the shop and challenge badges. Awake and resuming reload the saved values and deadline, and
 * Start draws cards on first run. RefreshText either shows the saved cards with the time left or,
 * once the deadline is reached, draws new ones. FixedUpdate keeps the promo countdown ticking, and
 * pausing or quitting writes the deadline back.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ShopCardsScript : MonoBehaviour
{
    public Text timeShop;
    public Text timePromo;
    public GameObject notifShop;
    public GameObject notifChallenge;
    public OneCardScript[] cardsScript;

    /// <summary>
    /// Deadline for the current cards. It is compared with UnbiasedTime.Instance.Now() rather than
    /// the device clock.
    /// </summary>
    private DateTime cardTime;
    /// <summary>
    /// Random numbers stored on each draw. A value of -1 means nothing has been drawn yet, which
    /// makes Start call NewCard.
    /// </summary>
    private int card_a, card_b, card_c;
    private OneCardScript.card firstCard;
    private OneCardScript.card secondCard;
    private OneCardScript.card thirdCard;

    private void Awake()
    {
        Reset();
    }

    /// <summary>
    /// The name matches Unity's editor Reset message, so this also runs when the component is reset
    /// in the editor.
    /// </summary>
    private void Reset()
    {
        card_a = PlayerPrefs.GetInt("card_a", -1);
        card_b = PlayerPrefs.GetInt("card_b", -1);
        card_c = PlayerPrefs.GetInt("card_c", -1);
        RefreshTimer();
        // Badges are only switched on here, never off; StopNotif clears the shop badge.
        if (PlayerPrefs.GetInt("notifShop", 0) == 1)
            notifShop.SetActive(true);
        if (PlayerPrefs.GetInt("notifChallenge", 0) == 1)
        {
            notifChallenge.SetActive(true);
        }
    }

    private void NewCard()
    {
        // Deleting the key makes ReadTimestamp fall back to the newly computed deadline instead of
        // the expired one.
        PlayerPrefs.DeleteKey("cardTime");
        PlayerPrefs.SetInt("newDayChallenge", 1);
        // Computes the time left until the next local midnight. For example, at 22:15:40 this
        // gives 1 h, 44 min and 20 s.
        var hour = 24 - DateTime.Now.Hour - 1;
        var min = 60 - DateTime.Now.Minute - 1;
        var sec = 60 - DateTime.Now.Second;
        cardTime = ReadTimestamp("cardTime", UnbiasedTime.Instance.Now().AddHours(hour).AddMinutes(min).AddSeconds(sec));
        WriteTimestamp("cardTime", cardTime);

        //calcule et donne les cartes
        PlayerPrefs.SetInt("card_a", UnityEngine.Random.Range(0, 100));
        PlayerPrefs.SetInt("card_b", UnityEngine.Random.Range(0, 100));
        PlayerPrefs.SetInt("card_c", UnityEngine.Random.Range(0, 100));
        // Reading the values straight back makes card_a no longer -1, so Start will not redraw.
        // The card types themselves are drawn separately in ResetCard.
        card_a = PlayerPrefs.GetInt("card_a", -1);
        card_b = PlayerPrefs.GetInt("card_b", -1);
        card_c = PlayerPrefs.GetInt("card_c", -1);

        // Order matters: slot 1 is compared against firstCard and slot 2 against secondCard, so
        // each slot must be drawn after the one before it.
        ResetCard(0);
        ResetCard(1);
        ResetCard(2);

        //Notifications
        PlayerPrefs.SetInt("notifShop", 1);
        notifShop.SetActive(true);
        PlayerPrefs.SetInt("notifChallenge", 1);
        notifChallenge.SetActive(true);
    }

    private void Start()
    {
        if (card_a == -1)
            NewCard();
        RefreshText();
    }

    private void RefreshTimer()
    {
        var hour = 24 - DateTime.Now.Hour - 1;
        var min = 60 - DateTime.Now.Minute - 1;
        var sec = 60 - DateTime.Now.Second;
        cardTime = ReadTimestamp("cardTime", UnbiasedTime.Instance.Now().AddHours(hour).AddMinutes(min).AddSeconds(sec));
    }

    private void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            WriteTimestamp("cardTime", cardTime);
        }
        else
        {
            Reset();
            RefreshTimer();
        }
    }

    private void OnApplicationQuit()
    {
        WriteTimestamp("cardTime", cardTime);
    }

    public void RefreshText()
    {
        // timeShop shows hours and minutes, and timePromo adds seconds. Once the deadline has
        // passed, the else branch draws a new set.
        var timeLeft = cardTime - UnbiasedTime.Instance.Now();
        if (timeLeft.TotalSeconds > 0)
        {
            timeShop.text = timeLeft.Hours + LanguageScript.GetLowerString(34) + " " + timeLeft.Minutes + LanguageScript.GetLowerString(35);
            timePromo.text = timeLeft.Hours + LanguageScript.GetLowerString(34) + " " + timeLeft.Minutes +
                LanguageScript.GetLowerString(35) + " " + timeLeft.Seconds + LanguageScript.GetLowerString(36);
            SameCard();
        }
        else NewCard();
    }

    public void RefreshPromo()
    {
        // Only updates the promo text and never draws cards, so after the deadline the text stays
        // as it was until RefreshText runs.
        var timeLeft = cardTime - UnbiasedTime.Instance.Now();
        if (timeLeft.TotalSeconds > 0)
        {
            timePromo.text = timeLeft.Hours + LanguageScript.GetLowerString(34) + " "
                + timeLeft.Minutes + LanguageScript.GetLowerString(35) + " "
                + timeLeft.Seconds + LanguageScript.GetLowerString(36);
        }
    }

    private void ResetCard(int pos)
    {
        // Slot 0 draws fly 30%, tnt 30% and nitro 40%. Slot 1 draws fly 29%, tnt 28%, nitro 28%,
        // and 5% each for shield, sleep and speed. Slot 2 draws shield 30%, sleep 30% and speed
        // 40%.
        OneCardScript.card cardClass = OneCardScript.card.fly;

        if (pos == 0)
        {
            var random = UnityEngine.Random.Range(0, 100);
            if (random < 30)
                cardClass = OneCardScript.card.fly;
            else if (random < 60)
                cardClass = OneCardScript.card.tnt;
            else
                cardClass = OneCardScript.card.nitro;
            firstCard = cardClass;
        }

        if (pos == 1)
        {
            var random = UnityEngine.Random.Range(0, 100);
            if (random < 29)
                cardClass = OneCardScript.card.fly;
            else if (random < 57)
                cardClass = OneCardScript.card.tnt;
            else if (random < 85)
                cardClass = OneCardScript.card.nitro;
            else if (random < 90)
                cardClass = OneCardScript.card.shield;
            else if (random < 95)
                cardClass = OneCardScript.card.sleep;
            else
                cardClass = OneCardScript.card.speed;
            secondCard = cardClass;

            // A repeat of firstCard redraws by recursion and returns, so only the innermost call
            // saves the name and updates cardsScript[1]. Slot 1 can also land on shield, sleep or
            // speed, which firstCard never holds, so the redraws end.
            if (secondCard == firstCard)
            {
                ResetCard(1);
                return;
            }
            else
                PlayerPrefs.SetString("secondCard", secondCard.ToString());
        }

        if (pos == 2)
        {
            var random = UnityEngine.Random.Range(0, 100);
            if (random < 30)
                cardClass = OneCardScript.card.shield;
            else if (random < 60)
                cardClass = OneCardScript.card.sleep;
            else
                cardClass = OneCardScript.card.speed;
            thirdCard = cardClass;

            // Slot 2 is checked only against secondCard; a repeat redraws the same way.
            if (thirdCard == secondCard)
            {
                ResetCard(2);
                return;
            }
            else
                PlayerPrefs.SetString("thirdCard", thirdCard.ToString());
        }

        // firstCard is saved by every call that does not return early, so slots 1 and 2 store it
        // again after slot 0.
        PlayerPrefs.SetString("firstCard", firstCard.ToString());

        cardsScript[pos].ResetCard(cardClass);
    }

    private void SameCard()
    {
        // Missing names default to fly, and StringToCard also maps any unknown name to fly.
        var first = PlayerPrefs.GetString("firstCard", "fly");
        var second = PlayerPrefs.GetString("secondCard", "fly");
        var third = PlayerPrefs.GetString("thirdCard", "fly");
        cardsScript[0].SameCard(StringToCard(first));
        cardsScript[1].SameCard(StringToCard(second));
        cardsScript[2].SameCard(StringToCard(third));
    }

    public void StopNotif()
    {
        PlayerPrefs.SetInt("notifShop", 0);
        notifShop.SetActive(false);
        RefreshText();
    }

    private void FixedUpdate()
    {
        // Runs on every physics step, so the promo countdown is rebuilt continuously.
        RefreshPromo();
    }

    private DateTime ReadTimestamp(string key, DateTime defaultValue)
    {
        // The value is stored as the string form of DateTime.ToBinary. An absent key reads as "0",
        // which returns defaultValue, and a non-numeric string makes Convert.ToInt64 throw.
        var binary = Convert.ToInt64(PlayerPrefs.GetString(key, "0")); // default is "0"
        return binary == 0 ? defaultValue : DateTime.FromBinary(binary);
    }

    private void WriteTimestamp(string key, DateTime time)
    {
        PlayerPrefs.SetString(key, time.ToBinary().ToString());
    }

    private OneCardScript.card StringToCard(string str)
    {
        // Matches exact, case-sensitive names as produced by the enum's ToString. life is
        // recognized here although ResetCard never draws it.
        OneCardScript.card result = OneCardScript.card.fly;
        if (str == "fly")
            result = OneCardScript.card.fly;
        else if (str == "tnt")
            result = OneCardScript.card.tnt;
        else if (str == "nitro")
            result = OneCardScript.card.nitro;
        else if (str == "life")
            result = OneCardScript.card.life;
        else if (str == "shield")
            result = OneCardScript.card.shield;
        else if (str == "sleep")
            result = OneCardScript.card.sleep;
        else if (str == "speed")
            result = OneCardScript.card.speed;
        return result;
    }
}

/*
 * Fills a text label in Awake with the localized string that matches the advice value set in the
 * inspector, then sizes the label to that string.
 */
using UnityEngine;
using UnityEngine.UI;

public class BernardScript : MonoBehaviour
{
    public enum advice
    {
        hello,
        tutoplane, tutotnt, tutonitro,
        twice, monster, wall, done
    }

    public Text valueText;
    public advice myAdvice;

    void Awake()
    {
        // Each enum value has a branch below, so the text is always replaced by a localized
        // string.
        string tampon = string.Empty;
        if (myAdvice == advice.twice)
        {
            tampon = LanguageScript.get_string(102);
        }
        else if (myAdvice == advice.monster)
        {
            tampon = LanguageScript.get_string(103);
        }
        else if (myAdvice == advice.tutoplane)
        {
			tampon = LanguageScript.get_string(109);
        }
        else if (myAdvice == advice.tutotnt)
        {
			tampon = LanguageScript.get_string(110);
        }
        else if (myAdvice == advice.tutonitro)
        {
			tampon = LanguageScript.get_string(111);
        }
        else if (myAdvice == advice.wall)
        {
            tampon = LanguageScript.get_string(104);
        }
        else if (myAdvice == advice.done)
        {
            tampon = LanguageScript.get_string(105);
        }
        else if (myAdvice == advice.hello)
        {
            tampon = LanguageScript.get_string(106);
        }


        valueText.text = tampon;
        // The width grows by 34 units per character and the height stays 123, so a 10-character
        // string gives a label 340 wide.
        valueText.rectTransform.sizeDelta = new Vector2(tampon.Length * 34, 123);
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}

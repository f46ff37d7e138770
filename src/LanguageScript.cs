/*
 * Holds the game's English texts under sparse numeric indices. get_string looks a text up by its
 * index, and GetLowerString returns the same text in lower case.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's texts by index; only English is kept.
/// </summary>
public static class LanguageScript
{
    public static bool chinese = false;

    /// <summary>
    /// Keys skip numbers, and some texts repeat under different keys (21 and 43 are both Shield;
    /// 105 and 107 are both Well done!). Callers must therefore use the exact index for their
    /// context.
    /// </summary>
    static Dictionary<int, string> english = new Dictionary<int, string>
    {
        { 7, "Level" },
        { 18, "Loading" },
        { 21, "Shield" },
        { 22, "Sleep" },
        { 23, "Speed" },
        { 32, "Emeralds" },
        { 33, "Gold" },
        { 34, "h" },
        { 35, "min" },
        { 36, "s" },
        { 39, "Lives" },
        { 40, "Glider" },
        { 41, "TNT" },
        { 42, "Nitro" },
        { 43, "Shield" },
        { 44, "Sleep" },
        { 45, "Speed" },
        { 46, "Owned" },
        { 47, "Your gold" },
        { 48, "Your emeralds" },
        { 51, "Bonus" },
        { 52, "Boost" },
        { 53, "Resource" },
        { 54, "Your lives" },
        { 61, "Max level" },
        { 68, "Protects you from one hit." },
        { 69, "Puts the monsters to sleep." },
        { 70, "Makes you run faster." },
        { 74, "Share with" },
        { 85, "ON" },
        { 86, "OFF" },
        { 99, "Welcome!" },
        { 100, "Move with the joystick." },
        { 101, "Tap to jump." },
        { 102, "Tap twice to jump higher!" },
        { 103, "Jump on the monsters!" },
        { 104, "Jump off the walls!" },
        { 105, "Well done!" },
        { 106, "Hello!" },
        { 107, "Well done!" },
        { 109, "Take the glider to fly!" },
        { 110, "Take the TNT to blast!" },
        { 111, "Take the nitro to rush!" },
        { 116, "Day" },
        { 117, "Today" },
        { 121, "Watch a video" },
        { 123, "Come and play this game with me!" },
        { 126, "Do you like the game? Please rate it!" },
        { 145, "A game for you" }
    };

    /// <summary>
    /// The Dictionary indexer throws KeyNotFoundException for an index with no entry, such as 8,
    /// rather than returning null. The chinese flag is not read here.
    /// </summary>
    public static string get_string(int i)
    {
        return english[i];
    }

    public static string GetLowerString(int i)
    {
        // ToLower follows the current culture; for example, index 7 gives "level".
        return get_string(i).ToLower();
    }
}

/*
 * Tests for the menu and shop scripts, run on a scripted host. Each test builds a scene through
 * Scene.Load with a callback that seeds PlayerPrefs and wires the scripts, and some later reload
 * it with SceneManager.LoadScene(0), which runs the same callback again. The tests then check
 * visible state, stored prefs and the lines written to Host.Log. Ui<T> fills each scene object's
 * unset public fields so the scripts find every element they touch, and the small helpers read
 * prefs, stored times and log counts back. xUnit creates a new instance of the class for each
 * test, so these fields are never shared between tests.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using Xunit;

/// <summary>The menu and the shop.</summary>
public class MenuTests
{
    // The scene's objects; a reload (SceneManager.LoadScene(0)) runs the build again and rebinds them.
    GameSettingsScript g;
    SettingsScript settings;
    PanelShopScript shop;
    PanelGemsScript gems;
    ShopCardsScript shopCards;
    /// <summary>
    /// One card per slot, in slot order a, b, c. The price assertions index this array directly, so
    /// its order matters.
    /// </summary>
    OneCardScript[] cards;
    PanelCardShopScript cardShop;
    /// <summary>
    /// Holds the panel that the card shop opens when gold is short. The tests check both its
    /// visibility and the amount it shows.
    /// </summary>
    PanelNeedEmeraldScript needGold;
    DailyGiftScript gift;
    OneRewardScript reward;
    BonusSettingsScript bonus;
    SliderBonusScript slider;
    PanelRateScript rate;
    PanelQuitScript quit;
    PanelStartScript start;
    /// <summary>
    /// Set up only by LoadGames, and Social.localUser is checked after each load to see whether
    /// sign-in happened.
    /// </summary>
    GooglePlayGamesScript games;
    LaunchLevelScript launch;
    AdsManagerScript ads;
    SoundsScript sounds;

    /// <summary>
    /// Used through MakeGenericMethod, so that a component whose type is only known at run time
    /// from a field's FieldType can be added.
    /// </summary>
    static readonly MethodInfo addComponent = typeof(GameObject).GetMethod("AddComponent");

    /// <summary>
    /// The script on a new object, its unset public fields wired as a scene file would: one object
    /// per UI element (game objects inactive, with an Animator), n entries per array, distinct colours.
    /// </summary>
    static T Ui<T>(string name, int n = 3) where T : MonoBehaviour
    {
        // Any field that Make already set is left as it is, because the loop below skips non-null
        // values.
        T m = Scene.Make<T>(name);
        foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (f.GetValue(m) != null) continue;
            // Arrays are filled element by element, so the factory below is chosen by element type
            // and not by array type.
            Type t = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
            Func<int, object> make = null;
            // Only four kinds of field get a value: GameObject, Color, Material, and Component
            // types that are neither MonoBehaviour nor Transform. Script references, Transforms
            // and plain values stay unset, and callers assign them by hand, as Card and BoostPanel
            // do.
            if (t == typeof(GameObject))
                make = i => { GameObject go = Scene.Go(name + "." + f.Name + i, null, false); go.AddComponent<Animator>(); return go; };
            else if (t == typeof(Color)) make = i => new Color(i / 10f, 0.5f, 0.5f);
            else if (t == typeof(Material)) make = i => new Material { name = f.Name };
            else if (typeof(Component).IsAssignableFrom(t) && !typeof(MonoBehaviour).IsAssignableFrom(t) && t != typeof(Transform))
                make = i => addComponent.MakeGenericMethod(t).Invoke(Scene.Go(name + "." + f.Name + i), null);
            if (make == null) continue;
            // A single field gets entry 0 from the same factory an array would use.
            if (!f.FieldType.IsArray) { f.SetValue(m, make(0)); continue; }
            // n sets the length of every array field on the script at once. DailyGift passes 7 and
            // Reward passes 8 so that the scripts can index that far.
            Array array = Array.CreateInstance(t, n);
            for (int i = 0; i < n; i++) array.SetValue(make(i), i);
            f.SetValue(m, array);
        }
        return m;
    }

    /// <summary>
    /// Returns -1 when the key is missing, so that an unset pref can be told apart from a stored 0,
    /// as in the partner check that expects isDaldador to be -1.
    /// </summary>
    static int Pref(string key) { return PlayerPrefs.GetInt(key, -1); }

    /// <summary>
    /// Reads a moment stored as the decimal text of DateTime.ToBinary, which is the format Ago and
    /// LoadGift write.
    /// </summary>
    static DateTime Stored(string key) { return DateTime.FromBinary(long.Parse(PlayerPrefs.GetString(key))); }

    /// <summary>
    /// Writes a moment that has already passed, for example one minute before now, in the same
    /// binary-string form. Storing it as a deadline makes that deadline count as reached on the
    /// next load.
    /// </summary>
    static string Ago(TimeSpan span) { return DateTime.Now.Subtract(span).ToBinary().ToString(); }

    /// <summary>
    /// Counts log lines by prefix, so a test can check how many times a call happened without
    /// depending on the order of the log.
    /// </summary>
    static int Logged(string prefix) { return Host.Log.Count(l => l.StartsWith(prefix)); }

    // Settings

    void LoadSettings(Action prefs = null)
    {
        // The callback runs on the first load and again on each LoadScene(0), so prefs set by the
        // test before the build are in place before the scripts start.
        Scene.Load(() =>
        {
            prefs?.Invoke();
            g = Scene.Settings();
            settings = Ui<SettingsScript>("Settings");
            // Ui gives Color fields the i/10 colours, so the red that marks an option as off is
            // set to Color.red for the assertions to compare against.
            settings.redColor = Color.red;
            settings.notificationsScript = Scene.Make<NotificationScript>("Notifications");
        }, "menu");
        // The short step gives the scripts a frame to read prefs and refresh their text before any
        // assertion runs.
        Host.Step(0.1f);
    }

    [Fact]
    public void SettingsTogglesAreStoredAppliedAndReadBackOnReload()
    {
        LoadSettings();
        // The default, before any toggle, is 60 frames per second.
        Assert.Equal(60, Application.targetFrameRate);

        settings.ToggleFps();
        settings.ToggleSounds();
        settings.ToggleNotif();

        // One toggle of each option turns the battery option ON and sounds and notifications OFF.
        // All three prefs store 0, as the next lines check.
        Assert.Equal(new[] { "ON", "OFF", "OFF" }, new[] { settings.textBattery.text, settings.textSounds.text, settings.textNotif.text });
        Assert.Equal(new[] { Color.white, Color.red, Color.red }, new[] { settings.toggleFps.color, settings.toggleSound.color, settings.toggleNotif.color });
        Assert.Equal(new[] { 0, 0, 0 }, new[] { Pref("30fps"), Pref("mute"), Pref("notifSetting") });
        Assert.Equal(30, Application.targetFrameRate);
        Assert.True(AudioListener.pause);
        Assert.Contains("Notifications cancelled", Host.Log);
        Assert.Contains("Analytics ToggleOption fps=on", Host.Log);

        // These engine values are reset before the reload. The assertions that follow therefore
        // show that the rebuilt scene applied 30 fps and the pause again from the stored prefs,
        // and that the values were not simply left over.
        Application.targetFrameRate = -1;
        AudioListener.pause = false;
        SceneManager.LoadScene(0);
        Assert.Equal(new[] { "ON", "OFF", "OFF" }, new[] { settings.textBattery.text, settings.textSounds.text, settings.textNotif.text });
        Assert.Equal(30, Application.targetFrameRate);
        Assert.True(AudioListener.pause);

        settings.ToggleNotif();
        Assert.Equal("ON", settings.textNotif.text);
        // The count covers every Notification line from the whole test, including those from the
        // first toggle and the reload, not only the one from this last toggle.
        Assert.Equal(4, Logged("Notification "));
    }

    [Fact]
    public void SettingsAdsElementLinksShareAndNoAnalyticsInChinese()
    {
        // With deviceSystemXY set to 42 only the second ads element is active, and with 0 only the
        // first. Refresh re-reads the pref without a reload.
        LoadSettings(() => PlayerPrefs.SetInt("deviceSystemXY", 42));
        Assert.Equal(new[] { false, true, false }, settings.adsElement.Select(e => e.activeSelf));
        PlayerPrefs.SetInt("deviceSystemXY", 0);
        settings.Refresh();
        Assert.Equal(new[] { true, false, false }, settings.adsElement.Select(e => e.activeSelf));

        Host.Log.Clear();
        settings.Rate();
        settings.Facebook();
        settings.OpenPrivacy();
        settings.SendEmail();
        settings.Share();
        // The expected log is in call order, and analytics lines appear only for Rate and Share.
        // The share text is taken from LanguageScript entry 123.
        Assert.Equal(new[]
        {
            "OpenURL market://details?id=com.zenvatragames.lilkraken",
            "Analytics Rate_option rate=go",
            "OpenURL https://www.facebook.com/examplestudiogame",
            "OpenURL http://studio.example/privacy_policy.html",
            "Email contact@game.example",
            "Analytics Share from=settings",
            "Share " + LanguageScript.GetLowerString(123) + " https://play.google.com/store/apps/details?id=com.zenvatragames.lilkraken"
        }, Host.Log);

        // With chinese set, the toggles and Rate log no analytics. The toggle still stores its
        // pref, as the mute value of 0 shows.
        LanguageScript.chinese = true;
        Host.Log.Clear();
        settings.ToggleSounds();
        settings.ToggleFps();
        settings.Rate();
        Assert.Equal(0, Logged("Analytics"));
        Assert.Equal(0, Pref("mute"));
    }

    // Totals on screen

    [Fact]
    public void TotalsFollowEveryChangeAndTheTargetShowsTheValidIcon()
    {
        // The enum values are taken in declaration order, and the indexes below (3 for stars, 4
        // for gold medals) depend on that order.
        var types = (FollowValueScript.type[])Enum.GetValues(typeof(FollowValueScript.type));
        FollowValueScript[] shown = null;
        Scene.Load(() =>
        {
            g = Scene.Settings();
            shown = types.Select(t =>
            {
                var f = Scene.Make<Text>(t.ToString()).gameObject.AddComponent<FollowValueScript>();
                f.myType = t;
                return f;
            }).ToArray();
            // The suffix is appended after the value, so 7 stars shows "7/48".
            shown[3].addString = "/48";
            // The fifth display counts toward a target of 3. Below the target it shows the number.
            // Once the value reaches 3 its text becomes empty and the valid icon is enabled, as
            // the end of the test checks.
            shown[4].isTarget = true;
            shown[4].target = 3;
            shown[4].validIcon = Scene.Make<Image>("valid");
            shown[4].validIcon.enabled = false;
        }, "menu");
        Func<string[]> texts = () => shown.Select(f => f.GetComponent<Text>().text).ToArray();
        // With no stored values every total reads 0 except the third, which starts at 5.
        Assert.Equal(new[] { "0", "0", "5", "0/48", "0" }, texts());

        // Each setter is expected to update its display straight away, with no frame step in
        // between.
        g.MyGold = 250;
        g.MyDiamond = 12;
        g.MyLife = 4;
        g.MyStars = 7;
        g.MyMedalGold = 2;
        Assert.Equal(new[] { "250", "12", "4", "7/48", "2" }, texts());
        Assert.False(shown[4].validIcon.enabled);

        g.MyMedalGold = 3;
        Assert.Equal("", texts()[4]);
        Assert.True(shown[4].validIcon.enabled);
    }

    // Gold for gems

    void LoadShop(Action prefs = null)
    {
        // The gem panel is reached only through the menu manager, and buyGold needs that link to
        // open it when gems run short.
        Scene.Load(() =>
        {
            prefs?.Invoke();
            g = Scene.Settings();
            gems = Ui<PanelGemsScript>("PanelGems");
            var menu = Scene.Make<MenuManagerScript>("MenuManager");
            menu.panelGems = gems;
            shop = Ui<PanelShopScript>("PanelShop");
            shop.menuManager = menu;
        }, "menu");
        Host.Step(0.1f);
    }

    [Fact]
    public void BuyGoldTradesGemsAndOneGemShortOpensTheGemShop()
    {
        // Traced: 789 gems minus 700 for 50000 gold leaves 89, then minus 80 for 5000 gold leaves
        // 9. With 9 gems the 500-gold purchase is refused, neither total changes, and the gem
        // panel opens instead.
        LoadShop(() => PlayerPrefs.SetInt("diamond", 789));

        shop.buyGold(50000);
        Assert.Equal((89, 50000), (g.MyDiamond, g.MyGold));
        shop.buyGold(5000);
        Assert.Equal((9, 55000), (g.MyDiamond, g.MyGold));
        Assert.False(gems.mainGO.activeSelf);

        shop.buyGold(500);
        Assert.Equal((9, 55000), (g.MyDiamond, g.MyGold));
        Assert.True(gems.mainGO.activeSelf);
    }

    [Fact]
    public void PromotionStartsOnlyOnceItsStoredMomentHasPassed()
    {
        LoadShop();
        // With no promoStart stored, neither the promotion nor its static flag is on.
        Assert.False(shop.promoGO.activeSelf);
        Assert.False(PanelShopScript.promoOn);

        // The stored start is one minute in the past, so the reload below should start the
        // promotion. The test then expects promoStart to be rewritten to a moment in the future.
        PlayerPrefs.SetString("promoStart", Ago(TimeSpan.FromMinutes(1)));
        SceneManager.LoadScene(0);
        Host.Step(0.1f);

        Assert.True(PanelShopScript.promoOn);
        Assert.True(shop.promoGO.activeSelf);
        Assert.True(shop.promoOnglet.activeSelf);
        Assert.Equal(1, Pref("promoShowed"));
        Assert.True(Stored("promoStart") > DateTime.Now);
    }

    // Daily cards

    static OneCardScript Card(OneCardScript.id id)
    {
        // Each card gets its own slider object, and the slider's script stays reachable through
        // that GameObject.
        var card = Ui<OneCardScript>("card" + id);
        card.currID = id;
        card.slider = Ui<SliderBonusScript>("slider" + id).gameObject;
        return card;
    }

    [Fact]
    public void DailyCardsAreDealtByTheSlotRulesKeptOnReloadAndDealtAnewAfterTheDeadline()
    {
        Scene.Load(() =>
        {
            g = Scene.Settings();
            cards = new[] { Card(OneCardScript.id.a), Card(OneCardScript.id.b), Card(OneCardScript.id.c) };
            shopCards = Ui<ShopCardsScript>("ShopCards");
            shopCards.cardsScript = cards;
        }, "menu");
        Host.Step(0.1f);

        // The first slot deals from fly, tnt and nitro and the third from shield, sleep and speed.
        // Neighbouring slots never hold the same card.
        string[] dealt = { PlayerPrefs.GetString("firstCard"), PlayerPrefs.GetString("secondCard"), PlayerPrefs.GetString("thirdCard") };
        Assert.Contains(dealt[0], new[] { "fly", "tnt", "nitro" });
        Assert.Contains(dealt[2], new[] { "shield", "sleep", "speed" });
        Assert.NotEqual(dealt[0], dealt[1]);
        Assert.NotEqual(dealt[1], dealt[2]);
        Assert.True(shopCards.notifShop.activeSelf);
        // With stocks unset the first card costs 2 and the third costs 100.
        Assert.Equal(("2", "100"), (cards[0].price.text, cards[2].price.text));

        string[] names = cards.Select(c => c.nameItem.text).ToArray();
        // Lowering stock a from its default of 100 to 97 raises that card's price from 2 to 8 on
        // reload, while the dealt names stay the same because cardTime has not passed.
        PlayerPrefs.SetInt("cards_a", 97);
        SceneManager.LoadScene(0);
        Host.Step(0.1f);
        Assert.Equal(names, cards.Select(c => c.nameItem.text));
        Assert.Equal("8", cards[0].price.text);

        // Once cardTime is in the past, the reload deals again and resets stock a to 100, the
        // price returns to 2, and a new deadline is stored in the future.
        PlayerPrefs.SetString("cardTime", Ago(TimeSpan.FromMinutes(1)));
        SceneManager.LoadScene(0);
        Host.Step(0.1f);
        Assert.Equal(100, Pref("cards_a"));
        Assert.Equal("2", cards[0].price.text);
        Assert.True(Stored("cardTime") > DateTime.Now);
    }

    void LoadCardShop(int gold, string stockKey, int stock)
    {
        Scene.Load(() =>
        {
            // Gold and one card stock are stored before the build so that the panel's first prices
            // come from them.
            PlayerPrefs.SetInt("gold", gold);
            PlayerPrefs.SetInt(stockKey, stock);
            g = Scene.Settings();
            needGold = Ui<PanelNeedEmeraldScript>("PanelNeedEmerald");
            cardShop = Ui<PanelCardShopScript>("PanelCardShop");
            cardShop.slider = Ui<SliderBonusScript>("slider").gameObject;
            cardShop.panelNeedEmerald = needGold;
        }, "menu");
        Host.Step(0.1f);
    }

    [Fact]
    public void CardShopBuysAddToTheTotalChargeGoldAndRaiseThePrice()
    {
        LoadCardShop(10000, "cards_b", 2);
        cardShop.ShowPanel(OneCardScript.card.shield, OneCardScript.id.b);
        // With 2 cards in stock the small pack costs 2900 and the whole stock costs 5900.
        Assert.Equal(("2900", "5900"), (cardShop.priceSmall.text, cardShop.priceBig.text));

        // Traced: 10000 minus 2900 leaves 7100, one shield is added and stock b drops to 1. With
        // one card left both prices read 3000.
        cardShop.BuySmall();
        Assert.Equal((1, 7100, 1), (g.MyShield, g.MyGold, Pref("cards_b")));
        Assert.Equal(("3000", "3000"), (cardShop.priceSmall.text, cardShop.priceBig.text));

        // Buying all of the last card charges 3000, which leaves 4100 gold and a stock of 0.
        cardShop.BuyAll();
        Assert.Equal((2, 4100, 0), (g.MyShield, g.MyGold, Pref("cards_b")));
    }

    [Fact]
    public void CardShopShortOfGoldAsksForGoldAndSoldOutShowsZeroAndGrey()
    {
        // 5 gold cannot pay for a card, so the small price is shown in color[0]. BuySmall opens
        // the gold panel instead and changes nothing.
        LoadCardShop(5, "cards_a", 98);
        cardShop.ShowPanel(OneCardScript.card.fly, OneCardScript.id.a);
        Assert.Equal(cardShop.color[0], cardShop.priceSmall.color);

        cardShop.BuySmall();
        Assert.True(needGold.mainGO.activeSelf);
        Assert.Equal("1", needGold.value.text);
        Assert.Equal((5, 0), (g.MyGold, g.MySeagull));

        g.MyGold = 20000;
        // Closing the gold panel after gold is topped up is expected to redraw the small price in
        // white.
        needGold.Close();
        Assert.False(needGold.mainGO.activeSelf);
        Assert.Equal(Color.white, cardShop.priceSmall.color);

        cardShop.BuyAll();
        // All 98 cards cost 10094 together, so 9906 gold is left. Both prices then read 0 and both
        // backgrounds switch to the uiGrey material.
        Assert.Equal((98, 20000 - 10094), (g.MySeagull, g.MyGold));
        Assert.Equal(("0", "0"), (cardShop.priceSmall.text, cardShop.priceBig.text));
        Assert.Same(cardShop.uiGrey, cardShop.backgroundSmall.material);
        Assert.Same(cardShop.uiGrey, cardShop.backgroundBig.material);

        // When sold out, neither buy charges anything or opens the gold panel.
        cardShop.BuySmall();
        cardShop.BuyAll();
        Assert.Equal((98, 20000 - 10094), (g.MySeagull, g.MyGold));
        Assert.False(needGold.mainGO.activeSelf);
    }

    // Boost packs

    static PanelBoostScript BoostPanel(Level l)
    {
        var panel = Ui<PanelBoostScript>("PanelBoost");
        // The panel opens this level's gem shop when the player is short of gems.
        panel.panelGems = l.gems;
        panel.colorRed = Color.red;
        return panel;
    }

    [Fact]
    public void BoostPacksChargeGemsRedTheUnaffordableAndShortOpensTheGemShop()
    {
        PanelBoostScript panel = null;
        var level = Level.Load(1, l =>
        {
            PlayerPrefs.SetInt("diamond", 40);
            // With no AdsManager in the scene, the load indicator is shown and the unlock element
            // is hidden.
            panel = BoostPanel(l); // no ads manager: the video stays loading
        });
        Host.Step(0.1f);
        g = level.settings;

        panel.Show(1);
        Assert.Equal("Sleep", panel.title.text);
        Assert.All(panel.priceText, t => Assert.Equal(Color.white, t.color));
        Assert.True(panel.loadGO.activeSelf && !panel.unlockGO.activeSelf);
        // Traced with 40 gems: the small pack costs 7 gems and gives 3 sleep (40 to 33, 0 to 3),
        // and the in-level boost count shows 3. The medium pack costs 18 gems and gives 9 sleep
        // (33 to 15, 3 to 12).
        panel.BuySmall();
        Assert.Equal((33, 3), (g.MyDiamond, g.MySleep));
        Assert.Equal("3", level.boost.values[1].text);
        Assert.False(panel.mainGO.activeSelf);

        panel.Show(1);
        panel.BuyMedium();
        Assert.Equal((15, 12), (g.MyDiamond, g.MySleep));

        panel.Show(1);
        // With 15 gems the medium and biggie prices turn red. BuyBiggie then charges nothing,
        // opens the gem shop and closes the boost panel.
        Assert.Equal(new[] { Color.white, Color.red, Color.red }, panel.priceText.Select(t => t.color));
        panel.BuyBiggie();
        Assert.Equal((15, 12), (g.MyDiamond, g.MySleep));
        Assert.True(level.gems.mainGO.activeSelf);
        Assert.False(panel.mainGO.activeSelf);
    }

    // Daily gift

    void LoadGift(int lastDay, DateTime? due)
    {
        Scene.Load(() =>
        {
            // A null due stands for a first launch: no gift time and no firstDailyGift flag are
            // stored.
            if (due.HasValue)
            {
                PlayerPrefs.SetInt("firstDailyGift", 1);
                PlayerPrefs.SetString("timeReward", due.Value.ToBinary().ToString());
            }
            PlayerPrefs.SetInt("LastDayGift", lastDay);
            g = Scene.Settings();
            // Seven entries, one for each day of the gift cycle.
            gift = Ui<DailyGiftScript>("DailyGift", 7);
        }, "menu");
        Host.Step(0.1f);
    }

    [Fact]
    public void DueGiftShowsTheDayAndClaimPaysItAndMovesOn()
    {
        // LastDayGift of 2 with a time one minute past makes day index 2 "Today". Its background
        // is the one enabled.
        LoadGift(2, DateTime.Now.AddMinutes(-1));
        Assert.True(gift.mainGO.activeSelf);
        Assert.Equal(("Day 1", "Today"), (gift.dayText[0].text, gift.dayText[2].text));
        Assert.True(gift.backgroundImage[2].enabled);
        Assert.False(gift.backgroundImage[0].enabled);

        // Claiming day index 2 pays 30 TNT, shows the matching gift object, moves LastDayGift to 3
        // and stores the next time in the future.
        gift.ClaimReward();
        Assert.Equal(30, g.MyTNT);
        Assert.Equal(3, Pref("LastDayGift"));
        Assert.True(gift.gifts[2].activeSelf);
        Assert.False(gift.mainGO.activeSelf);
        Assert.True(Stored("timeReward") > DateTime.Now);
    }

    [Fact]
    public void GiftWaitsTwentyMinutesAtFirstWrapsAfterSevenAndRestartsAfterAMissedDay()
    {
        // On a first launch no gift is shown, and the next time is set about 20 minutes ahead.
        LoadGift(0, null);
        Assert.False(gift.mainGO.activeSelf);
        Assert.InRange((Stored("timeReward") - DateTime.Now).TotalMinutes, 19, 20.1);

        // Claiming the last day, index 6, pays 3 each of shield, sleep and speed, and wraps
        // LastDayGift to 0.
        LoadGift(6, DateTime.Now.AddHours(-1));
        gift.ClaimReward();
        Assert.Equal(new[] { 3, 3, 3 }, new[] { g.MyShield, g.MySleep, g.MySpeed });
        Assert.Equal(0, Pref("LastDayGift"));

        // When the due time is two days old the cycle restarts at day index 0. Claiming it pays
        // 100 gold and stores 1.
        LoadGift(4, DateTime.Now.AddDays(-2));
        Assert.Equal("Today", gift.dayText[0].text);
        gift.ClaimReward();
        Assert.Equal(100, g.MyGold);
        Assert.Equal(1, Pref("LastDayGift"));
    }

    // Reward card

    void LoadReward(Action prefs)
    {
        Scene.Load(() =>
        {
            prefs();
            g = Scene.Settings();
            reward = Ui<OneRewardScript>("Reward", 8);
            // Ui does not add components to the script's own object, so the Animator the reward
            // card uses is added here.
            reward.gameObject.AddComponent<Animator>();
        }, "menu");
        Host.Step(0.1f);
    }

    [Fact]
    public void RewardAddsAtOnceAndCountsTheDisplayUp()
    {
        LoadReward(() => PlayerPrefs.SetInt("gold", 100));

        // The total changes at once, from 100 to 150. The counter starts at the old value and
        // reaches the new one after 3 seconds.
        reward.ShowElement(OneRewardScript.loot.gold, 50);
        Assert.Equal(150, g.MyGold);
        Assert.Equal(("100", "+50"), (reward.resourcesText.text, reward.numericText.text));
        Host.Step(3f);
        Assert.Equal("150", reward.resourcesText.text);

        // After several rewards in a row the counter follows the last one, speed by 3, counting
        // from 0 up to 3. A boost reward shows the bonus card, not the resource card.
        reward.ShowElement(OneRewardScript.loot.emerald, 5);
        reward.ShowElement(OneRewardScript.loot.life, 2);
        reward.ShowElement(OneRewardScript.loot.tnt, 4);
        reward.ShowElement(OneRewardScript.loot.speed, 3);
        Assert.Equal(new[] { 5, 7, 4, 3 }, new[] { g.MyDiamond, g.MyLife, g.MyTNT, g.MySpeed });
        Assert.Equal("0", reward.resourcesText.text);
        Host.Step(3f);
        Assert.Equal("3", reward.resourcesText.text);
        Assert.True(reward.bonusBoostCard.activeSelf);
        Assert.False(reward.resourceCard.activeSelf);
    }

    [Fact]
    public void BonusRewardShowsLevelProgressAndTheUpgradeBadgeButNotAtMaxLevel()
    {
        LoadReward(() => PlayerPrefs.SetInt("tnt", 8));

        // Traced: 8 TNT plus 5 makes 13. At level 1 the slider starts at 8/10 and ends at 13/10
        // after 3 seconds, which shows the upgrade badge and uses arrow color[4].
        reward.ShowElement(OneRewardScript.loot.tnt, 5);
        Assert.Equal(13, g.MyTNT);
        Assert.Equal(("LEVEL 1", "8/10"), (reward.levelText.text, reward.sliderText.text));
        Assert.False(reward.upgradeAvailable.activeSelf);
        Host.Step(3f);
        Assert.Equal("13/10", reward.sliderText.text);
        Assert.Equal(13, reward.slider.value);
        Assert.True(reward.upgradeAvailable.activeSelf);
        Assert.Equal(reward.color[4], reward.arrowProgress.color);

        // At level 8 no badge appears, even with 2600 cards, and the arrow uses color[7].
        g.MyLevelTNT = 8;
        g.MyTNT = 2600;
        reward.ShowElement(OneRewardScript.loot.tnt, 1);
        Assert.Equal("LEVEL 8", reward.levelText.text);
        Assert.False(reward.upgradeAvailable.activeSelf);
        Assert.Equal(reward.color[7], reward.arrowProgress.color);
    }

    // Bonus levels

    void LoadBonus()
    {
        Scene.Load(() =>
        {
            PlayerPrefs.SetInt("levelNitro", 3);
            // The total is written as 10 + 20 + 45, so that the expected slider reading of 45/50
            // can be read off as the last term.
            PlayerPrefs.SetInt("nitro", 10 + 20 + 45);
            g = Scene.Settings();
            bonus = Scene.Make<BonusSettingsScript>("BonusSettings");
            slider = Ui<SliderBonusScript>("Slider");
            slider.currBonus = SliderBonusScript.bonus.nitro;
        }, "menu");
        Host.Step(0.1f);
    }

    [Fact]
    public void BonusLevelSetsPriceSpeedDurationAndTheSliderShowsCardsNeeded()
    {
        LoadBonus();
        var nitro = BonusSettingsScript.bonus.nitro;
        // At nitro level 3 these are the values expected from the bonus table. The next-level
        // fields hold the step to the next level, not the totals.
        Assert.Equal(100, bonus.GetPrice(nitro));
        Assert.Equal(24, bonus.GetCurrSpeed(nitro));
        Assert.Equal(1.5, bonus.GetCurrDuration(nitro), 3);
        Assert.Equal(1, bonus.GetNextSpeed(nitro));
        Assert.Equal(0.1, bonus.GetNextDuration(nitro), 3);
        Assert.False(bonus.CanLevelUp(nitro));
        Assert.Equal("45/50", slider.sliderText.text);
        Assert.Equal((45f, 50f), (slider.mySlider.value, slider.mySlider.maxValue));
        Assert.False(slider.upgradeAvailable.activeSelf);
    }

    [Fact]
    public void SliderMarksAnUpgradeWhenCardsSufficeAndShowsMaxLevel()
    {
        LoadBonus();
        // Five more cards reach the 50 needed. The slider is expected to refresh without a frame
        // step, showing 50/50, the badge and color[1].
        g.MyNitro += 5;
        Assert.True(bonus.CanLevelUp(BonusSettingsScript.bonus.nitro));
        Assert.Equal("50/50", slider.sliderText.text);
        Assert.True(slider.upgradeAvailable.activeSelf);
        Assert.Equal(slider.color[1], slider.progressImg.color);

        // At maxLevel the text changes to MAX LEVEL, the badge is hidden and color[2] is used,
        // whatever the card count.
        g.MyLevelNitro = BonusSettingsScript.maxLevel;
        Assert.Equal("MAX LEVEL", slider.sliderText.text);
        Assert.False(slider.upgradeAvailable.activeSelf);
        Assert.Equal(slider.color[2], slider.progressImg.color);
    }

    // World-menu stars

    [Fact]
    public void StarFillsForAValidatedMissionOfItsWorldLevel()
    {
        StarsMenuScript[] stars = null;
        Scene.Load(() =>
        {
            // A star fills only when its mission's key includes the world's level. level_3_1 fills
            // star 1 of world 3, while level_1_0 names level 1, so star 0 stays empty.
            PlayerPrefs.SetInt("level_3_1", 1);
            PlayerPrefs.SetInt("level_1_0", 1);
            var world = Scene.Make<WorldMenuLevelScript>("Level3");
            world.level = 3;
            stars = Enumerable.Range(0, 3).Select(i =>
            {
                var star = Scene.Make<Image>("star" + i).gameObject.AddComponent<StarsMenuScript>();
                star.level = 1;
                star.mission = i;
                star.worldMenu = world;
                return star;
            }).ToArray();
        }, "menu");
        Assert.Equal(new[] { null, "stars", null }, stars.Select(s => s.GetComponent<Image>().sprite?.name));
    }

    // Popups

    void LoadPopups()
    {
        Scene.Load(() =>
        {
            // The escape test below expects this manager to route Escape to the open rate panel
            // and then to open the quit panel.
            Scene.Make<PanelManagerScript>("PanelManager");
            rate = Ui<PanelRateScript>("PanelRate");
            quit = Ui<PanelQuitScript>("PanelQuit");
            start = Ui<PanelStartScript>("PanelStart");
        }, "menu");
        Host.Step(0.1f);
    }

    [Fact]
    public void RatePopupShowsAndRateLaterCloseAnswerItAndStartPanelCloses()
    {
        LoadPopups();
        rate.Show();
        Assert.True(rate.mainGO.activeSelf);
        Assert.Equal("Do you like the game? Please rate it!", rate.description.text);

        rate.Rate();
        Assert.False(rate.mainGO.activeSelf);
        // This URL differs from the one that the settings Rate logs.
        Assert.Contains("OpenURL market://details?id=com.velvador.lilkraken", Host.Log);

        rate.Show();
        rate.Later();
        Assert.False(rate.mainGO.activeSelf);
        // Later stores rateLater = 1, and the next Show is expected to reset it to 0.
        Assert.Equal(1, Pref("rateLater"));

        rate.Show();
        Assert.Equal(0, Pref("rateLater"));
        rate.Close();
        Assert.False(rate.mainGO.activeSelf);
        Assert.Contains("Analytics Rate_never rate=go", Host.Log);

        start.ClosePanel();
        // Closing the start panel plays this Animator state on its panel object.
        Assert.Equal("PanelStartGoOut", start.goPanel.lastState);
    }

    [Fact]
    public void EscapeAnswersRateLaterAndShowsQuitWhichQuits()
    {
        LoadPopups();
        rate.Show();
        // A single Escape answers the rate popup as Later and opens the quit panel in the same
        // frame step.
        Host.Press(KeyCode.Escape);
        Host.Step(0.02f);

        Assert.False(rate.mainGO.activeSelf);
        Assert.Equal(1, Pref("rateLater"));
        Assert.True(quit.mainGO.activeSelf);

        quit.CloseAppli();
        Assert.Equal("Quit", Host.Log.Last());
    }

    // Play Games

    void LoadGames(Action prefs = null)
    {
        Scene.Load(() =>
        {
            prefs?.Invoke();
            launch = Ui<LaunchLevelScript>("LaunchLevel");
            games = Scene.Make<GooglePlayGamesScript>("GooglePlayGames");
        }, "menu");
        Host.Step(0.1f);
    }

    [Fact]
    public void PlayGamesSignsInSubmitsTimesFillsBoardsAndReportsAchievementsOnce()
    {
        LoadGames();
        // With no stored refusal, loading the scene signs in.
        Assert.True(Social.localUser.authenticated);

        // 12.5 seconds is reported as 12500. Only one ReportScore line is expected, so the
        // 10-second submission that follows produces none.
        games.SubmitScore(3, 12.5f);
        games.SubmitScore(3, 10f);
        Assert.Equal(new[] { "ReportScore LEADERBOARD_ID_LEVEL_3 12500" }, Host.Log.Where(l => l.StartsWith("ReportScore")));

        Text[] pos = Scene.Many<Text>(2), names = Scene.Many<Text>(2), times = Scene.Many<Text>(2);
        // These texts are set beforehand so the test can see them overwritten. The row with no
        // entry and the launch panel's name are both expected to be cleared to an empty string.
        launch.boardScore_name.text = "old";
        pos[1].text = "stale";
        games.ShowMiniBoard(3, LeaderboardTimeSpan.AllTime, pos, names, times);
        Assert.Equal(("1.", "PLAYER", 12.5f.ToString("n2") + "s"), (pos[0].text, names[0].text, times[0].text));
        Assert.Equal(("", ""), (pos[1].text, launch.boardScore_name.text));

        Text rank = Scene.Make<Text>("rank"), rankTime = Scene.Make<Text>("rankTime");
        games.DefineTextChallenge(rank, rankTime);
        // Right after the request the rank reads LOADING.
        games.DailyRank(3);
        Assert.Equal("LOADING", rank.text);

        games.ShowLevelLeaderBoard(3);
        games.UnlockAchievement(GooglePlayGamesScript.achievements.stars_3);
        // Unlocking twice reports progress only once.
        games.UnlockAchievement(GooglePlayGamesScript.achievements.stars_3);
        Assert.Contains("ShowLeaderboardUI LEADERBOARD_ID_LEVEL_3", Host.Log);
        Assert.Equal(1, Logged("ReportProgress ACHIEVEMENT_ID_STARS_3 100"));
    }

    [Fact]
    public void RefusedSignInIsRememberedAndNothingIsReportedSignedOut()
    {
        // A refused sign-in stores CancelGooglePlay = 1, and scores and achievements are not
        // reported while signed out.
        LoadGames(() => Social.refuseSignIn = true);
        Assert.False(Social.localUser.authenticated);
        Assert.Equal(1, Pref("CancelGooglePlay"));
        games.SubmitScore(3, 20f);
        games.UnlockAchievement(GooglePlayGamesScript.achievements.first_medal);
        Assert.Equal(0, Logged("ReportScore") + Logged("ReportProgress"));

        // When the refusal is already stored, the next load does not activate the platform at all.
        // Only an explicit Connect signs in, and it clears the flag back to 0.
        LoadGames(() => PlayerPrefs.SetInt("CancelGooglePlay", 1));
        Assert.Equal(0, Logged("PlayGamesPlatform.Activate"));
        Assert.False(Social.localUser.authenticated);

        games.Connect();
        Assert.True(Social.localUser.authenticated);
        Assert.Equal(0, Pref("CancelGooglePlay"));
    }

    // Ads

    static int Shown(string kind) { return Logged("Ad shown " + kind); }

    [Fact]
    public void InterstitialShowsAtMostOnceAMinute()
    {
        Scene.Load(() => ads = Scene.Make<AdsManagerScript>("AdsManager"), "menu");
        // 3.1 seconds are enough for both ad units to log a load.
        Host.Step(3.1f);
        Assert.Contains("Ad loaded YOUR_ADMOB_INTERSTITIAL_ID", Host.Log);
        Assert.Contains("Ad loaded YOUR_ADMOB_REWARDED_ID", Host.Log);

        // Traced: the first call at 3.1 s shows an ad. The second call straight after and the
        // third at 61.1 s, only 58 s later, show nothing. The call at 64.1 s, 61 s after the
        // first, shows the second ad.
        ads.ShowAd();
        ads.ShowAd();
        Host.Step(58f);
        ads.ShowAd();
        Assert.Equal(1, Shown("interstitial YOUR_ADMOB_INTERSTITIAL_ID"));

        Host.Step(3f);
        ads.ShowAd();
        Assert.Equal(2, Shown("interstitial YOUR_ADMOB_INTERSTITIAL_ID"));
    }

    [Fact]
    public void PartnerDeviceGetsThePartnerUnitsAndNoInterstitialWith42()
    {
        Scene.Load(() =>
        {
            // This value is read back through the Android call, and with it set the partner check
            // stores a yes.
            AndroidJavaObject.statics["valueTest"] = true;
            PlayerPrefs.SetInt("deviceSystemXY", 42);
            Scene.Make<AndroidDaldadorScript>("AndroidDaldador");
            ads = Scene.Make<AdsManagerScript>("AdsManager");
        }, "menu");
        Host.Step(3.1f);
        // With the partner flag and deviceSystemXY 42, both slots load the partner unit and the
        // standard units are not loaded. ShowAd then shows no interstitial at all.
        Assert.Equal(2, Logged("Ad loaded YOUR_ADMOB_PARTNER_AD_UNIT_ID"));
        Assert.Equal(0, Logged("Ad loaded YOUR_ADMOB_INTERSTITIAL_ID") + Logged("Ad loaded YOUR_ADMOB_REWARDED_ID"));

        ads.ShowAd();
        Assert.Equal(0, Shown(""));
    }

    [Fact]
    public void RewardedVideoPaysThePanelThatAsked()
    {
        UnlockLevelScript unlock = null;
        PanelBoostScript panel = null;
        var level = Level.Load(1, l =>
        {
            ads = Scene.Make<AdsManagerScript>("AdsManager");
            unlock = Ui<UnlockLevelScript>("UnlockLevel");
            unlock.level = 5;
            unlock.mainGO.SetActive(true);
            panel = BoostPanel(l);
        });
        Host.Step(3.1f);

        // A rewarded video for the unlock panel stores unlock_5 = 1 for that panel's level and
        // closes it.
        ads.ShowRewardedUnlock(unlock);
        Assert.Equal(1, Pref("unlock_5"));
        Assert.False(unlock.mainGO.activeSelf);

        // The revive reward clears the dead flag and moves the player from x = 20 to x = 10.
        level.player.dead = true;
        level.player.transform.position = new Vector3(20, 0, 0);
        level.rez.RewardedAds();
        Assert.False(level.player.dead);
        Assert.Equal(new Vector3(10, 0, 0), level.player.transform.position);

        panel.Show(2);
        // The boost video pays 1 speed for index 2 and leaves the other boosts at 0. It updates
        // the level's count and closes the panel.
        panel.LaunchVideo();
        Assert.Equal((1, 0, 0), (level.settings.MySpeed, level.settings.MyShield, level.settings.MySleep));
        Assert.Equal("1", level.boost.values[2].text);
        Assert.False(panel.mainGO.activeSelf);
        // The three rewarded flows above each log one rewarded show.
        Assert.Equal(3, Shown("rewarded"));
    }

    // Partner check

    [Fact]
    public void PartnerCheckAsksThePlugInAndStoresIsDaldador()
    {
        Scene.Load(() =>
        {
            AndroidJavaObject.statics["valueTest"] = true;
            Scene.Make<AndroidDaldadorScript>("AndroidDaldador");
        }, "menu");
        Host.Step(0.1f);
        // The check calls the plug-in's showTargetInfo and stores both isDaldador and
        // checkDaldador as 1.
        Assert.Contains("AndroidCall zenvatragames.mylibrary.MyContext.showTargetInfo", Host.Log);
        Assert.Equal((1, 1), (Pref("isDaldador"), Pref("checkDaldador")));
        Assert.Contains("Analytics Daldador_user from=version_1", Host.Log);
    }

    [Fact]
    public void PartnerCheckRunsOncePerInstallAndANoLeavesIsDaldadorUnset()
    {
        Scene.Load(() => Scene.Make<AndroidDaldadorScript>("AndroidDaldador"), "menu");
        Host.Step(0.1f);
        // With no answer set, only checkDaldador is stored, and isDaldador stays unset, which Pref
        // reads as -1.
        Assert.Equal((-1, 1), (Pref("isDaldador"), Pref("checkDaldador")));
        int calls = Logged("AndroidCall");
        Assert.True(calls > 0);

        // Once checkDaldador is stored, a reload makes no further Android calls.
        SceneManager.LoadScene(0);
        Host.Step(0.1f);
        Assert.Equal(calls, Logged("AndroidCall"));
    }

    // Sounds

    void LoadSounds(int soundEffect)
    {
        Scene.Load(() =>
        {
            PlayerPrefs.SetInt("soundEffect", soundEffect);
            // The camera is tagged MainCamera because the clips are played at a point, and that
            // point is expected to come from the main camera.
            Scene.Make<Camera>("Main Camera").tag = "MainCamera";
            sounds = Scene.Make<SoundsScript>("SoundsManager");
            // Only two clips are loaded, so index 2 has no clip. The expected log has no entry for
            // PlaySound(2).
            sounds.hitSound = new[] { Resources.Load<AudioClip>("jump"), Resources.Load<AudioClip>("click") };
            sounds.longSound = Scene.Many<AudioSource>(1);
        }, "menu");
        Host.Step(0.1f);
    }

    [Fact]
    public void SoundsPlayEffectsAndLongSounds()
    {
        LoadSounds(1);
        // The shared instance and the scene reference are used side by side, and both are expected
        // to play.
        SoundsScript.GetInstance().PlaySound(0, 0.5f);
        sounds.PLayButton(1);
        sounds.PlaySound(2, 1f);
        Assert.Equal(new[] { "PlayClipAtPoint jump", "PlayClipAtPoint click" }, Host.Log.Where(l => l.StartsWith("PlayClipAtPoint")));

        sounds.PlayLong(0);
        Assert.True(sounds.longSound[0].isPlaying);
        sounds.StopLong(0);
        Assert.False(sounds.longSound[0].isPlaying);
    }

    [Fact]
    public void SoundsOffPlaysNothing()
    {
        // With soundEffect set to 0, neither the short effects nor the long sounds play.
        LoadSounds(0);
        sounds.PlaySound(0, 1f);
        sounds.PLayButton(1);
        sounds.PlayLong(0);
        Assert.Equal(0, Logged("PlayClipAtPoint"));
        Assert.False(sounds.longSound[0].isPlaying);
    }
}

/*
 * Drives the game through its UI to buy each gift bag, then checks the saved PlayerPrefs keys, the
 * coin and diamond totals, which objects are shown and the logged SDK calls. Each test seeds keys
 * with Saved, launches, and taps objects by their hierarchy path, with HeroScreen, HeroMall and
 * WeaponMall as the shared routes into the shop. Buy makes every purchase twice: first unpaid,
 * then with BillingSDKAPI.answerPaid set. The time-limit bag tests recover the hour the game read
 * from its countdown text through SecondsShown, since that hour picks the bag on offer.
 */
using System;
using com.quatanex.billingsdk.api;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// M1-M3, M5, S10: the gift bags, the shop buttons, the hourly bag, the fragment album and the price labels.
public class BagTests : GameTest
{
    const string StartBtn = "UiRoot/startPanel/StartBtn/Button";
    /// <summary>
    /// Badges ends with a slash so that TimeLimit and the badge names can be appended to it
    /// directly.
    /// </summary>
    const string Badges = "UiRoot/roleSelectPanel/bagsCtl/";
    const string Mall = "UiRoot/mallCenter/";
    const string TimeLimit = Badges + "timeLimitBag";
    const string Album = "UiRoot/gbPanel/album/";

    static Data D { get { return Data.self; } }
    /// <summary>
    /// A tuple, so one Assert.Equal checks coins and diamonds together, against an earlier snapshot
    /// or against fixed totals.
    /// </summary>
    static (int, int) Money { get { return (D.saveCoin, D.saveDiamond); } }
    /// <summary>
    /// A key counts as set only when it holds exactly 1, so a key never saved, which
    /// PlayerPrefs.GetInt reads as 0, counts as not bought.
    /// </summary>
    static bool Has(string key) { return PlayerPrefs.GetInt(key) == 1; }

    void HeroScreen(int passedChapter = -1)
    {
        // The passed chapter is saved before Launch, so the game starts from it, and the start
        // button then leads to the hero screen.
        Saved("savePassChapterI", passedChapter);
        Launch();
        Tap(StartBtn);
    }

    void HeroMall()
    {
        HeroScreen();
        Tap(Badges + "mallBtn");
    }

    // The mall from the weapon screen, where a bought hero isn't shown on the hero screen's carousel.
    void WeaponMall()
    {
        HeroScreen(1);
        Tap("UiRoot/roleSelectPanel/next");
        Tap("UiRoot/weaponSelectPanel/bagsCtl/mallBtn");
    }

    // Buys the open bag: unpaid changes nothing, paid grants it, logs the charge and closes the panel.
    void Buy(string panel, int sdkId, Func<bool> bought, string button = "/buy")
    {
        (int, int) money = Money;
        // Money is read before the first tap so the unpaid attempt can be shown to leave both
        // coins and diamonds untouched.
        Tap(panel + button);
        Driver.Run(1.5f);
        Assert.False(bought());
        Assert.Equal(money, Money);
        Assert.True(Shown(panel));
        // The flag is not reset here, so any later purchase in the same test is paid at once.
        BillingSDKAPI.answerPaid = true;
        Tap(panel + button);
        Driver.Run(1.5f);
        Assert.True(bought());
        Assert.False(Shown(panel));
        // The charge line must name this bag's sdkId with type 0, e.g. "sdkId=1 type=0" for the
        // Mao bag.
        Assert.Contains("AnalyticsSDKAPI.charge sdkId=" + sdkId + " type=0", log.ToString());
    }

    [Fact]
    public void MaoBagFromTheHeroScreenBadge()
    {
        HeroScreen();
        Tap(Badges + "MaoTF");
        Assert.Equal("0.1元", TextOf("UiRoot/maoPanel/price"));
        Buy("UiRoot/maoPanel", 1, () => Has("saveYiMao"));
        // Absolute totals, so this counts on the fresh save seeded by HeroScreen with nothing else
        // bought.
        Assert.Equal((1000, 20), Money);
        Assert.True(Has("_savePlayers0.saveWeapons1.isHave"));
        // Once the Mao bag is bought, its badge hides and the TH bag's badge takes its place.
        Assert.False(Shown(Badges + "MaoTF"));
        Assert.True(Shown(Badges + "ThTF"));
    }

    [Fact]
    public void ThBagPoppedOnTheStartScreen()
    {
        // With the Mao bag owned, Launch alone opens the TH panel, so no tap is needed before
        // reading its price.
        Saved("saveYiMao", 1);
        Launch();
        Assert.Equal("6元", TextOf("UiRoot/thPanel/price"));
        Buy("UiRoot/thPanel", 2, () => Has("saveBuyThLib"));
        Assert.Equal((2888, 20), Money);
    }

    [Fact]
    public void SmallBagEndsTheFreeGiftChain()
    {
        Saved("savePassChapterI", 4);
        Saved("saveUpdateVersion", 1);
        Launch();
        UiMgr.Self.CapterPanelTF.capterTF.goSelectChapter();
        Tap("UiRoot/CapterPanelTF/capterTF/chapter4");
        // Waits at most 300 frames for the player to exist and take control, and stops as soon as
        // it does.
        for (int i = 0; i < 300 && (Player.self == null || Player.self.IsDisControl); i++) Driver.Frame();
        // Putting the player on WinPoint wins chapter 4 without playing it.
        Player.self.myTF.position = GameObject.Find("WinPoint").transform.position;
        Driver.Run(11);   // the win panel's offers open after its results
        (int coin, int diamond) = Money;
        Tap("UiRoot/doubleGift/freeBag0/get");
        Assert.Equal("6元", TextOf("UiRoot/doubleGift/smallBag/price/priceSmall"));
        Assert.False(Shown("UiRoot/doubleGift/smallBag/price/priceBig"));
        // The small bag is bought through "/get" under sdkId 27, yet grants the same saveBuyThLib
        // key as the TH bag.
        Buy("UiRoot/doubleGift/smallBag", 27, () => Has("saveBuyThLib"), "/get");
        // The free bag's 100 coins and 2 diamonds plus the small bag's 2888 coins and 20 diamonds,
        // the same amounts the TH bag gives.
        Assert.Equal((coin + 100 + 2888, diamond + 2 + 20), Money);
        Assert.False(Shown("UiRoot/doubleGift"));
    }

    [Fact]
    public void XcBagGrantsHeroOneHisWingWeaponPetAndFragments()
    {
        WeaponMall();
        Tap(Mall + "xcBtn");
        Assert.Equal("29元", TextOf("UiRoot/xcPanel/price"));
        Buy("UiRoot/xcPanel", 3, () => Has("saveXiangchengBag"));
        Assert.Equal((10000, 0), Money);
        Assert.Equal(1, PlayerPrefs.GetInt("_savePlayers1.level"));
        Assert.True(Has("_savePlayers1.isHaveWing") && Has("_savePlayers1.saveWeapons1.isHave"));
        Assert.Equal((1, 1), (PlayerPrefs.GetInt("savePetLevels1"), PlayerPrefs.GetInt("savePetI")));
        Assert.Equal((1, 1), (PlayerPrefs.GetInt("saveSuiPian2"), PlayerPrefs.GetInt("saveSuiPian4")));
        // The reward panel opens on the fragments this bag grants.
        Assert.True(Shown("UiRoot/gamerewardPanel/reward_itemTF/suipian"));
        Assert.True(Shown(Mall + "xcBtn/Buied"));
    }

    [Fact]
    public void XgBagGrantsHeroTwoHisWingWeaponsPetAndFragments()
    {
        WeaponMall();
        Tap(Mall + "xgBtn");
        Assert.Equal("29元", TextOf("UiRoot/xgPanel/price"));
        Buy("UiRoot/xgPanel", 4, () => Has("saveXiaoguoBag"));
        Assert.Equal((15000, 50), Money);
        Assert.Equal(1, PlayerPrefs.GetInt("_savePlayers2.level"));
        Assert.True(Has("_savePlayers2.isHaveWing") && Has("_savePlayers2.saveWeapons1.isHave") && Has("_savePlayers2.saveWeapons2.isHave"));
        Assert.Equal((1, 2), (PlayerPrefs.GetInt("savePetLevels2"), PlayerPrefs.GetInt("savePetI")));
        Assert.Equal((1, 1), (PlayerPrefs.GetInt("saveSuiPian0"), PlayerPrefs.GetInt("saveSuiPian6")));
    }

    [Fact]
    public void SgBagGrantsTheOtherHeroesAndFourFragments()
    {
        WeaponMall();
        Tap(Mall + "sgBtn");
        Assert.Equal("30元", TextOf("UiRoot/sgPanel/price"));
        Buy("UiRoot/sgPanel", 6, () => Has("saveSuperbigBag"));
        // Heroes 1 to 3 each end at level 1; hero 0 is not part of this bag.
        for (int i = 1; i <= 3; i++)
            Assert.Equal(1, PlayerPrefs.GetInt("_savePlayers" + i + ".level"));
        Assert.True(Has("_savePlayers3.saveWeapons1.isHave"));
        foreach (int sp in new[] { 0, 2, 4, 6 })
            Assert.Equal(1, PlayerPrefs.GetInt("saveSuiPian" + sp));
    }

    [Fact]
    public void WgBagFromTheWeaponScreenBadgeGrantsFiveWeaponsAtLevelThree()
    {
        HeroScreen(1);
        Tap("UiRoot/roleSelectPanel/next");
        Tap("UiRoot/weaponSelectPanel/bagsCtl/WgTF");
        Assert.Equal("20元", TextOf("UiRoot/wgPanel/price"));
        Buy("UiRoot/wgPanel", 7, () => Has("saveWeaponBag"));
        // Pairs of hero index and weapon slot; each weapon must be owned at level 3 and stage 1.
        foreach (var (hero, weapon) in new[] { (0, 2), (1, 1), (1, 2), (2, 1), (2, 2) })
        {
            // Read from Data in memory rather than from PlayerPrefs, so the grant must reach the
            // live save object.
            SaveWeapon w = D._savePlayers[hero].saveWeapons[weapon];
            Assert.True(w.isHave && w.weaponLevel == 3 && w.weaponStageI == 1);
        }
        Assert.False(Shown("UiRoot/weaponSelectPanel/bagsCtl/WgTF"));
    }

    [Fact]
    public void PetBagGrantsEveryPet()
    {
        HeroMall();
        Tap(Mall + "petBagBtn");
        Assert.Equal("20元", TextOf("UiRoot/petBagPanel/price"));
        Buy("UiRoot/petBagPanel", 8, () => Has("savePetBag"));
        // Pets 0 to 4 all reach level 1, and savePetI ends at 4, the last of them.
        for (int i = 0; i < 5; i++)
            Assert.Equal(1, PlayerPrefs.GetInt("savePetLevels" + i));
        Assert.Equal(4, PlayerPrefs.GetInt("savePetI"));
    }

    [Fact]
    public void VipBagRaisesTheStaminaCapAndPopsTheDailyReward()
    {
        HeroScreen(1);
        Tap(Badges + "mallBtn");
        Tap(Mall + "vipBtn");
        Assert.Equal("30元", TextOf("UiRoot/vipPanel/price"));
        Buy("UiRoot/vipPanel", 9, () => Has("saveIsVip3"));
        // The stamina cap reads 40 after the VIP purchase.
        Assert.Equal("20/40", TextOf("UiRoot/top/strengthText"));
        // The first daily VIP reward of 50 diamonds is granted at once, and the pop-up states the
        // same amount.
        Assert.Equal(50, (int)D.saveDiamond);
        Assert.True(Shown("UiRoot/gamerewardPanel"));
        Assert.Equal("钻石X50", TextOf("UiRoot/gamerewardPanel/text_rewardTF"));
        // The reward pop-up closes by itself within 2 seconds.
        Driver.Run(2);
        Assert.False(Shown("UiRoot/gamerewardPanel"));

        // Reopening the VIP bag shows VipTF and no buy button.
        Tap(Mall + "vipBtn");
        Assert.True(Shown("UiRoot/vipPanel/VipTF"));
        Assert.False(Shown("UiRoot/vipPanel/buy"));
    }

    [Fact]
    public void CzBagPopsInTheMall()
    {
        HeroMall();
        // The CZ panel opens with the mall, so its price is read without any tap.
        Assert.Equal("10元", TextOf("UiRoot/czPanel/price"));
        Buy("UiRoot/czPanel", 11, () => Has("saveBuyCzLib"));
        Assert.Equal((12000, 120), Money);
    }

    [Fact]
    public void GbBagFromTheHeroScreenGrantsMarsAndPlaysHisAnimation()
    {
        HeroScreen(1);
        // Set directly, because the screen's arrows are not tapped here.
        D.curPlayerI = 3;   // Mars, as the hero screen's arrows leave him
        Tap("UiRoot/roleSelectPanel/next");
        Assert.Equal("29元", TextOf("UiRoot/gbPanel/price"));
        // This bag has no key of its own, so hero 3 reaching level 1 is the sign of purchase.
        Buy("UiRoot/gbPanel", 5, () => PlayerPrefs.GetInt("_savePlayers3.level") == 1);
        Assert.True(Has("_savePlayers3.saveWeapons1.isHave"));
        Assert.True(Shown("UiRoot/gamerewardPanel/ani_htTF"));
    }

    [Theory]
    [InlineData("saveYiMao", "maoBtn", "maoPanel")]
    [InlineData("saveXiaoguoBag", "xgBtn", "xgPanel")]
    [InlineData("saveSuperbigBag", "sgBtn", "sgPanel")]
    [InlineData("saveWeaponBag", "wgBtn", "wgPanel")]
    [InlineData("savePetBag", "petBagBtn", "petBagPanel")]
    public void BoughtBagIsMarkedInTheMallAndNotOpenedAgain(string bought, string button, string panel)
    {
        Saved(bought, 1);
        HeroMall();
        // A seeded key alone marks the mall button as bought, and tapping it opens no panel.
        Assert.True(Shown(Mall + button + "/Buied"));
        Tap(Mall + button);
        Assert.False(Shown("UiRoot/" + panel));
    }

    [Theory]
    [InlineData("saveSuperbigBag", "sgBtn", "_savePlayers1.level", "_savePlayers2.level", "_savePlayers3.level")]
    [InlineData("savePetBag", "petBagBtn", "savePetLevels0", "savePetLevels1", "savePetLevels2", "savePetLevels3", "savePetLevels4")]
    [InlineData("saveWeaponBag", "wgBtn", "_savePlayers0.saveWeapons2.isHave", "_savePlayers1.saveWeapons1.isHave",
        "_savePlayers1.saveWeapons2.isHave", "_savePlayers2.saveWeapons1.isHave", "_savePlayers2.saveWeapons2.isHave")]
    public void BagWhosePartsAreAllOwnedIsMarkedBoughtForFree(string bag, string button, params string[] owned)
    {
        // Seeding every part the bag grants should make the game mark the bag itself as bought.
        foreach (string key in owned)
            Saved(key, 1);
        HeroMall();
        // One frame lets the mall notice the owned parts before the key is checked.
        Driver.Frame();
        Assert.True(Has(bag));
        Assert.True(Shown(Mall + button + "/Buied"));
        // The bag is marked without any payment call.
        Assert.DoesNotContain("BillingSDKAPI.pay", log.ToString());
    }

    [Theory]
    [InlineData("saveXiangchengBag saveIsVip3", "xgTF petTF")]
    [InlineData("saveXiangchengBag saveXiaoguoBag savePetBag saveIsVip3", "")]
    public void TimeLimitBagOffersOneBagNotYetBoughtByTheHour(string bought, string offered)
    {
        // RemoveEmptyEntries lets the empty offered list in the second case stand for no bag at
        // all.
        foreach (string key in bought.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            Saved(key, 1);
        HeroScreen();
        string[] bags = offered.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // The time-limit badge is shown exactly when some bag is left to offer.
        Assert.Equal(bags.Length > 0, Shown(TimeLimit));
        // E.g. a countdown read at 14:50:00 shows 600 seconds; now plus 600 minus 1800 falls near
        // 14:30, hour 14, and 14 % 2 picks xgTF.
        for (int i = 0; i < bags.Length; i++)   // the hour the game read: its countdown runs to that hour's end
            Assert.Equal(i == DateTime.Now.AddSeconds(SecondsShown() - 1800).Hour % bags.Length, Shown(TimeLimit + "/" + bags[i]));
    }

    [Fact]
    public void TimeLimitBagCountsDownToTheNextHour()
    {
        HeroScreen();
        DateTime now = DateTime.Now;
        int shown = SecondsShown();
        Assert.InRange((3600 - now.Minute * 60 - now.Second - shown) % 3600, 0, 3);   // the hour the game read may have ended since
        // After 5 seconds the count must drop by 3 to 5, e.g. 600 becomes 595 to 597, never below
        // zero.
        Driver.Run(5);
        Assert.InRange(SecondsShown(), Math.Max(shown - 5, 0), Math.Max(shown - 3, 0));   // at zero the bag hides
        shown = SecondsShown();
        Driver.Run(30);
        Assert.InRange(SecondsShown(), Math.Max(shown - 31, 0), Math.Max(shown - 29, 0));   // a second a second, as the clock
    }

    [Fact]
    public void TimeLimitBagShowsOnlyItsNewOfferAfterAnotherBagIsBought()
    {
        // Parallel arrays: each bag's badge sits at the same index as its mall button.
        string[] bags = { "xcTF", "xgTF", "petTF", "vipTF" }, buttons = { "xcBtn", "xgBtn", "petBagBtn", "vipBtn" };
        Saved("_savePlayers3.level", 1);
        Saved("saveSevenLastDay", DateTime.Now.DayOfYear);
        HeroScreen(4);   // the hero screen with no tutorial and no gift
        int hour = DateTime.Now.AddSeconds(SecondsShown() - 1800).Hour;
        // The game offers one of the four by the hour it read, taken modulo 4.
        string offered = bags[hour % 4];
        // a bag whose purchase moves the offer among the three left off the one shown (there is none at hours 0 and 12)
        int bought = Array.FindIndex(bags, b => b != offered && Array.FindAll(bags, x => x != b)[hour % 3] != offered);
        // When no such bag exists, the next bag's button is bought; e.g. at hour 0 xcTF is
        // offered, every purchase leaves xcTF first among three, so xgBtn is used.
        string button = buttons[bought < 0 ? (hour + 1) % 4 : bought];
        BillingSDKAPI.answerPaid = true;
        Tap(Badges + "mallBtn");
        // The CZ panel opens with the mall and must be closed before another bag's button can be
        // tapped.
        Tap("UiRoot/czPanel/close");
        Tap(Mall + button);
        // The panel is named after the button, e.g. vipBtn gives vipPanel and petBagBtn gives
        // petBagPanel.
        Tap("UiRoot/" + button.Replace("Btn", "Panel") + "/buy");
        Driver.Run(3);
        Tap(Mall + "close");
        Driver.Key(KeyCode.Escape);
        Driver.Run(3);
        // The hero screen is reached again after the purchase, so the time-limit badge is checked
        // after the game has chosen its offer afresh.
        Tap(StartBtn);
        // Exactly one bag may remain shown: the new offer, with the old one hidden.
        Assert.Single(bags, b => Shown(TimeLimit + "/" + b));
    }

    static int SecondsShown()
    {
        // Trims the trailing mark of each label and adds the two, e.g. 9 minutes and 30 seconds
        // give 570.
        return int.Parse(TextOf(TimeLimit + "/Minute").TrimEnd('〞')) * 60 + int.Parse(TextOf(TimeLimit + "/Second").TrimEnd('′'));
    }

    [Fact]
    public void RewardPopUpOpensWhereItIsPlaced()
    {
        Saved("saveIsVip3", 1);
        HeroScreen(1);   // the daily VIP diamonds are the panel's first showing
        Assert.True(Shown("UiRoot/gamerewardPanel"));
        // The pop-up's content must open at its placed local position of (0, 60, 0).
        Assert.Equal(new Vector3(0, 60, 0), Driver.Find("UiRoot/gamerewardPanel/rewardTF").transform.localPosition);
    }

    [Fact]
    public void LightSweepRunsOnceAfterItIsShownAgain()
    {
        GameObject go = new GameObject("light");
        // The object starts inactive, so ShowLight runs on an object that is then shown, hidden
        // and shown again.
        go.SetActive(false);
        LightMove light = go.AddComponent<LightMove>();
        light.LightTF = new GameObject("spot").transform;
        light.OriPos = new Vector3(100, 50, 0);
        light.IntervalTime = 2;
        light.ShowLight();
        Driver.Run(1);
        go.SetActive(false);
        light.ShowLight();
        Driver.Run(1);
        // DOKill returns the count of tweens it stops, so 1 means the two ShowLight calls left
        // only a single sweep running on the spot.
        Assert.Equal(1, light.LightTF.DOKill());
    }

    [Theory]
    [InlineData(2, "香橙碎片", "UiRoot/xcPanel")]
    [InlineData(6, "葡萄碎片", "UiRoot/xgPanel")]
    [InlineData(1, "菠萝碎片", null)]
    public void AlbumShowsTheBagsFragmentsAndLeadsToTheirBag(int fragment, string name, string bag)
    {
        Saved("saveSuiPian2", 1);
        // These two fragments make the owned count 2 of 7.
        Saved("saveSuiPian4", 1);   // as the XC bag leaves them
        HeroScreen(1);
        D.curPlayerI = 3;
        Tap("UiRoot/roleSelectPanel/next");
        Driver.Frame();
        Assert.True(Shown(Album + "sp2/on") && Shown(Album + "sp4/on") && Shown(Album + "sp0/off"));
        Assert.False(Shown(Album + "sp2/off") || Shown(Album + "sp0/on"));
        // Two of the seven fragments are owned, so the bar fills to 2/7.
        Assert.Equal(2 / 7f, Driver.Find("UiRoot/gbPanel/progress").GetComponent<Image>().fillAmount);

        Tap(Album + "sp" + fragment);
        Assert.Equal(name, TextOf("UiRoot/spPanel/nameTF"));
        Tap("UiRoot/spPanel/btn0");
        Assert.False(Shown("UiRoot/spPanel"));
        // btn0 closes the fragment panel; for a fragment sold in a bag it also hides gbPanel and
        // opens that bag, while fragment 1 leaves gbPanel shown.
        Assert.Equal(bag == null, !Shown("UiRoot/gbPanel"));
        if (bag != null)
            Assert.True(Shown(bag));
    }
}

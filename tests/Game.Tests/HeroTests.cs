/*
 * Drives the hero screen end to end through taps, drags and timed runs, then checks both the texts
 * on screen and the saved fields on Data.self. ScreenTest supplies the path prefixes and the
 * helpers that open the screen, tap and wait, and answer a payment. Every test seeds its saved
 * values with Saved before Launch or OpenHeroes, so that order matters. Billing is steered through
 * BillingSDKAPI.answerPaid and checked through the payment lines in the log. Tests that call
 * Restart check that a change survives a restart and is not only held in memory.
 */
using System;
using com.quatanex.billingsdk.api;
using UnityEngine;
using Xunit;

// The hero, weapon and pet screens, reached from the start screen by taps.
public abstract class ScreenTest : GameTest
{
    /// <summary>
    /// Each prefix ends in a slash, so child paths are appended directly, as in Role + "pro/Name".
    /// </summary>
    protected const string Role = "UiRoot/roleSelectPanel/", Weapon = "UiRoot/weaponSelectPanel/", PetPanel = "UiRoot/petSelectPanel/";

    /// <summary>
    /// heroBags decides the unlock path: true opens the hero's gift bag for heroes 1 and 2, and
    /// false goes through the Next confirm that buys the hero with its fragments, as the two unlock
    /// tests show.
    /// </summary>
    protected void OpenHeroes(bool heroBags = true)
    {
        Launch();
        // Set after Launch, so the manager is running, and before the start tap, so the choice is
        // in place when the hero screen opens.
        AldeniaManager.self.IsPlayerGift = heroBags;
        Tap("UiRoot/startPanel/StartBtn/Button");
        // One second lets the screen change settle before the caller reads texts or taps.
        Driver.Run(1);
    }

    protected void ShowHero(int hero)
    {
        // Head buttons carry the hero index in their names, the same index that
        // Data.self.curPlayerI holds.
        Tap(Role + "heads/head" + hero);
        Driver.Run(0.5f);
    }

    protected void TapAndWait(string path, float seconds = 0.5f)
    {
        Tap(path);
        Driver.Run(seconds);
    }

    // The billing stand-in answers one second after the purchase starts.
    protected void Pay(bool paid)
    {
        // The answer has to be set before the confirm tap, because the purchase starts there. The
        // 1.5 seconds then cover both the answer and the retry that follows a paid top-up.
        BillingSDKAPI.answerPaid = paid;
        Tap("UiRoot/secondSurePanel/sure");
        Driver.Run(1.5f);
    }
}

// H1-H7: browse, upgrade, one-key, buy, evolve, VIP reward, Next.
public class HeroTests : ScreenTest
{
    [Fact]
    public void ArrowsDragAndHeadsBrowseHeroesAndShowTheirStats()
    {
        Saved("savePassChapterI", 1);
        // Hero 2 is owned at level 6 while hero 1 stays unowned, so their level texts read 6/50
        // and 0/50.
        Saved("_savePlayers2.level", 6);
        OpenHeroes();
        Assert.Equal(0, Data.self.curPlayerI);
        TapAndWait(Role + "movePlayer/right");
        Assert.Equal((1, "香橙战宝", "0/50"), (Data.self.curPlayerI, TextOf(Role + "pro/Name"), TextOf(Role + "pro/level")));
        // A leftward drag of 150 pixels moves to the next hero and a rightward one moves back,
        // just like the arrows.
        Assert.True(Driver.Drag(Role + "dragArea", -150));
        Driver.Run(0.5f);
        Assert.Equal((2, "小果战宝", "6/50", "雷霆一击"), (Data.self.curPlayerI, TextOf(Role + "pro/Name"), TextOf(Role + "pro/level"), TextOf(Role + "pro/SkillName")));
        // The expected fight power comes from the stat object itself, so the test does not
        // hard-code it.
        Assert.Equal(UiMgr.Self.playerStats[2].FightingPower.ToString(), TextOf(Role + "pro/FightPower"));
        Assert.True(Driver.Drag(Role + "dragArea", 150));
        Driver.Run(0.5f);
        Assert.Equal(1, Data.self.curPlayerI);
        ShowHero(3);
        Assert.Equal("果宝战神", TextOf(Role + "pro/Name"));
        TapAndWait(Role + "movePlayer/right");
        // The arrows wrap around: right from hero 3 gives 0, and left from 0 gives 3.
        Assert.Equal((0, "菠萝超星"), (Data.self.curPlayerI, TextOf(Role + "pro/Name")));
        TapAndWait(Role + "movePlayer/left");
        Assert.Equal(3, Data.self.curPlayerI);
        Tap(Role + "heads/head1");
        // Picking head2 cuts off head1's rise, so head1 drops back to 0 and only head2 sits raised
        // at 20.
        TapAndWait(Role + "heads/head2");   // picked while the first head still rises
        Assert.Equal((0f, 20f), (Driver.Find(Role + "heads/head1").transform.GetChild(0).localPosition.y,
            Driver.Find(Role + "heads/head2").transform.GetChild(0).localPosition.y));
    }

    [Fact]
    public void UpgradeSpendsCoinsSavesTheLevelAndShowsTheSuccessPanel()
    {
        Saved("savePassChapterI", 1);
        Saved("saveCoin", 1000);
        OpenHeroes();
        // Level 1 costs 100 + 1 * 50 = 150 coins, and level 2 then shows 200. From 1000 coins, 850
        // remain.
        Assert.Equal("150", TextOf(Role + "upgradeBtn/Upgrade/NeedText"));
        Tap(Role + "upgradeBtn/Upgrade");
        // The spend and the level change happen within the tap; only the updated texts need the
        // half-second run.
        Assert.Equal((850, 2), ((int)Data.self.saveCoin, (int)Data.self._savePlayers[0].level));
        Assert.True(Shown("UiRoot/upSuccessPanel"));
        Driver.Run(0.5f);
        Assert.Equal(("2/50", "200"), (TextOf(Role + "pro/level"), TextOf(Role + "upgradeBtn/Upgrade/NeedText")));
        // Restart shows that both the coins and the level were saved.
        Restart();
        Assert.Equal((850, 2), ((int)Data.self.saveCoin, (int)Data.self._savePlayers[0].level));
    }

    [Fact]
    public void AfterTheFirstChapterTheUpgradeButtonIsTaughtOnce()
    {
        // Chapter 0 is passed and exactly the 150 coins that level 1 costs are saved, so the
        // tutorial's upgrade step can be paid.
        Saved("savePassChapterI", 0);
        Saved("saveCoin", 150);
        OpenHeroes();
        Assert.Equal("点击升级，提升英雄等级", TextOf("UiRoot/teachPanel/explainText"));
        Tap("UiRoot/teachPanel/Upgrade");
        Assert.Equal(2, (int)Data.self._savePlayers[0].level);
        Assert.True(Shown(Role + "upgradeBtn/Upgrade"));
        // After the paid upgrade, the tutorial text moves on to its next step.
        Assert.Equal("点击香橙战宝，换他出战", TextOf("UiRoot/teachPanel/explainText"));
        Restart();
        // saveIsPlayerUp is kept across the restart, which is what lets the upgrade lesson be
        // taught only once.
        Assert.True(Data.self.saveIsPlayerUp);
    }

    [Theory]
    [InlineData(19, 1050, 0)]  // the last coin level: 100 + 19 * 50
    [InlineData(20, 0, 10)]    // from the switch level on, diamonds: 10 + (level - 20) * 2
    public void HeroLevelsCostCoinsUntilTheSwitchLevelThenDiamonds(int level, int coins, int diamonds)
    {
        Saved("savePassChapterI", 1);
        Saved("_savePlayers0.level", level);
        Saved("saveCoin", 5000);
        Saved("saveDiamond", 100);
        OpenHeroes();
        Tap(Role + "upgradeBtn/Upgrade");
        Assert.Equal((5000 - coins, 100 - diamonds, level + 1), ((int)Data.self.saveCoin, (int)Data.self.saveDiamond, (int)Data.self._savePlayers[0].level));
        // The coin icon shows only while the next level still costs coins. After 19 to 20 it is
        // hidden, because level 20 is paid in diamonds.
        Assert.Equal(level + 1 < 20, Shown(Role + "upgradeBtn/Upgrade/CoinIma"));
    }

    [Theory]
    [InlineData(1, 0, 30, "金币不足，是否确认花费 2 元购买 2000")]    // 150 coins short: the smallest coin pack
    [InlineData(45, 0, 34, "钻石不足，是否确认花费 6 元购买 80")]     // 60 short: the 20 pack is too small
    public void AShortfallOffersTheSmallestPackThatCoversIt(int level, int diamonds, int sdkId, string text)
    {
        Saved("savePassChapterI", 1);
        Saved("_savePlayers0.level", level);
        // No coins are saved, so level 1's 150 coins are short. Level 45 costs 10 + 25 * 2 = 60
        // diamonds against 0.
        Saved("saveDiamond", diamonds);
        OpenHeroes();
        Tap(Role + "upgradeBtn/Upgrade");
        Assert.Equal(text, TextOf("UiRoot/secondSurePanel/ConstText"));
        Pay(false);
        // The logged sdkId names the pack the dialog offered: 30 for the 2000-coin pack and 34 for
        // the 80-diamond pack.
        Assert.Contains("Payment sdkId " + sdkId + ": unpaid", log.ToString());
    }

    [Fact]
    public void UnpaidTopUpChangesNothingAPaidOneCreditsThePackAndRetriesTheUpgrade()
    {
        Saved("savePassChapterI", 1);
        Saved("saveCoin", 100);
        OpenHeroes();
        Tap(Role + "upgradeBtn/Upgrade");
        Assert.True(Shown("UiRoot/secondSurePanel"));
        Pay(false);
        Assert.Equal((100, 1), ((int)Data.self.saveCoin, (int)Data.self._savePlayers[0].level));

        Tap(Role + "upgradeBtn/Upgrade");
        Pay(true);
        // A paid answer credits the pack and retries the upgrade without another tap: 100 + 2000 -
        // 150 = 1950 coins, at level 2.
        Assert.Equal((100 + 2000 - 150, 2), ((int)Data.self.saveCoin, (int)Data.self._savePlayers[0].level));
        Assert.True(Shown("UiRoot/upSuccessPanel"));
        Restart();
        Assert.Equal(1950, (int)Data.self.saveCoin);
    }

    [Fact]
    public void OneKeyMaxLevelIsBoughtThroughBilling()
    {
        Saved("savePassChapterI", 1);
        OpenHeroes();
        // The first attempt is answered unpaid (sdkId 10), so the level stays 1. The 1.5 seconds
        // cover the answer.
        TapAndWait(Role + "upgradeBtn/OneKeyTF/OneKeyBtn", 1.5f);
        Assert.Contains("Payment sdkId 10: unpaid", log.ToString());
        Assert.Equal(1, (int)Data.self._savePlayers[0].level);
        BillingSDKAPI.answerPaid = true;
        TapAndWait(Role + "upgradeBtn/OneKeyTF/OneKeyBtn", 1.5f);
        // A paid one-key jumps straight to the cap of 50, and the one-key button gives way to the
        // full-level mark.
        Assert.Equal(50, (int)Data.self._savePlayers[0].level);
        Assert.True(Shown(Role + "upgradeBtn/FullLevel"));
        Assert.False(Shown(Role + "upgradeBtn/OneKeyTF"));
    }

    [Fact]
    public void UnlockBuysGuoBaoZhanShenWithItsWeaponThroughBilling()
    {
        Saved("savePassChapterI", 1);
        OpenHeroes();
        ShowHero(3);
        // Even with gift bags on, hero 3 is sold for 15 through sdkId 15, not through a bag.
        Assert.Equal("购买<size=33>15</size>元", TextOf(Role + "upgradeBtn/Unlock/lockCost"));
        TapAndWait(Role + "upgradeBtn/Unlock", 1.5f);
        Assert.Contains("Payment sdkId 15: unpaid", log.ToString());
        Assert.Equal(0, (int)Data.self._savePlayers[3].level);
        BillingSDKAPI.answerPaid = true;
        TapAndWait(Role + "upgradeBtn/Unlock", 1.5f);
        Assert.Equal(1, (int)Data.self._savePlayers[3].level);
        // The purchase also grants this hero's weapon 1.
        Assert.True(Data.self._savePlayers[3].saveWeapons[1].isHave);
        Assert.True(Shown(Role + "upgradeBtn/Upgrade"));
        Restart();
        Assert.Equal(1, (int)Data.self._savePlayers[3].level);
    }

    [Theory]
    [InlineData(1, "UiRoot/xcPanel")]
    [InlineData(2, "UiRoot/xgPanel")]
    public void WithGiftsOnUnlockOpensTheHerosBag(int hero, string bag)
    {
        Saved("savePassChapterI", 1);
        OpenHeroes();
        ShowHero(hero);
        // With gift bags on, heroes 1 and 2 both show a price of 29, and the unlock tap opens that
        // hero's own bag panel.
        Assert.Equal("购买<size=33>29</size>元", TextOf(Role + "upgradeBtn/Unlock/lockCost"));
        Tap(Role + "upgradeBtn/Unlock");
        Assert.True(Shown(bag));
    }

    [Fact]
    public void WithGiftsOffNextConfirmsAndBuysTheHeroWithItsFragments()
    {
        Saved("savePassChapterI", 1);
        // With gift bags off, Next on the unowned hero 1 asks to buy it for 10.
        OpenHeroes(false);
        ShowHero(1);
        Tap(Role + "next");
        Assert.Equal("是否花费10元购买香橙战宝", TextOf("UiRoot/tipMessage/messageText"));
        TapAndWait("UiRoot/tipMessage/sure", 1.5f);
        // The first confirm is answered unpaid, so hero 1 stays at level 0.
        Assert.Equal(0, (int)Data.self._savePlayers[1].level);
        Tap(Role + "next");
        BillingSDKAPI.answerPaid = true;
        TapAndWait("UiRoot/tipMessage/sure", 1.5f);
        Assert.Contains("Payment sdkId 13: paid", log.ToString());
        Assert.Equal(1, (int)Data.self._savePlayers[1].level);
        // The paid buy (sdkId 13) also credits one XC and one CM fragment.
        Assert.Equal((1, 1), ((int)Data.self.saveSuiPian[(int)Data.Temp_SP.XC], (int)Data.self.saveSuiPian[(int)Data.Temp_SP.CM]));
    }

    [Fact]
    public void EvolveBuysTheNewSkinWithDiamonds()
    {
        Saved("savePassChapterI", 1);
        Saved("_savePlayers1.level", 5);
        // Level 5 and 150 diamonds are enough for the 120-diamond evolve, which leaves 150 - 120 =
        // 30.
        Saved("saveDiamond", 150);
        OpenHeroes();
        ShowHero(1);
        Assert.False(Data.self.isCurNew);
        // Switching skins only previews the new one: isCurNew turns true, and the upgrade button
        // stays hidden until the skin is bought.
        TapAndWait(Role + "changeSkin/changeBtn");
        Assert.True(Data.self.isCurNew);
        Assert.Equal("青龙魂香橙战宝", TextOf(Role + "pro/Name"));
        Assert.False(Shown(Role + "upgradeBtn/Upgrade"));
        Tap(Role + "upgradeBtn/evolve");
        Assert.Equal(30, (int)Data.self.saveDiamond);
        Assert.True(Data.self._savePlayers[1].isBuySkin);
        Driver.Run(0.5f);
        Assert.True(Shown(Role + "upgradeBtn/Upgrade"));
        TapAndWait(Role + "changeSkin/changeBtn");
        // Once the skin is bought, the switch button returns to the old skin.
        Assert.Equal("香橙战宝", TextOf(Role + "pro/Name"));
    }

    [Fact]
    public void AVipGetsFiftyDiamondsOnceADay()
    {
        Saved("savePassChapterI", 1);
        Saved("saveIsVip3", 1);
        OpenHeroes();
        // Opening the hero screen with saveIsVip3 set pays the award, taking diamonds from 0 to
        // 50.
        Assert.Equal(50, (int)Data.self.saveDiamond);
        Assert.True(Shown(Role + "vipTag/alreadyVip"));
        // The award day is kept so that the second start can tell whether a new day has begun
        // since then.
        int day = Data.self.saveGotVipAwardDay;
        Restart();
        Tap("UiRoot/startPanel/StartBtn/Button");
        Assert.Equal(Data.self.saveGotVipAwardDay == day ? 50 : 100, (int)Data.self.saveDiamond);   // the day the game read may have ended since
    }

    [Fact]
    public void NextAfterTheFirstChapterGivesXiaoChengHisWeaponAndOpensTheChapterScreen()
    {
        // Chapter 0 is passed and the upgrade lesson is done, so the tutorial goes on to its hero
        // step.
        Saved("savePassChapterI", 0);
        Saved("saveIsPlayerUp", 1);
        OpenHeroes();
        TapAndWait("UiRoot/teachPanel/head1");
        Assert.Equal(("香橙战宝", "点击下一步，开始第二关"), (TextOf(Role + "pro/Name"), TextOf("UiRoot/teachPanel/explainText")));
        Tap("UiRoot/teachPanel/next");
        Assert.True(Shown("UiRoot/CapterPanelTF"));
        Assert.False(Shown("UiRoot/roleSelectPanel"));
        Restart();
        // After the restart, hero 1 keeps weapon 1 as its saved weapon.
        Assert.Equal(1, (int)Data.self._savePlayers[1].weaponI);
    }

    [Fact]
    public void NextInChapterFourLendsGuoBaoZhanShenWithHisSpear()
    {
        Saved("savePassChapterI", 4);
        OpenHeroes();
        TapAndWait("UiRoot/teachPanel/head3");
        Assert.Equal(("果宝战神", "点击下一步，带果宝战神闯关"), (TextOf(Role + "pro/Name"), TextOf("UiRoot/teachPanel/explainText")));
        Tap("UiRoot/teachPanel/next");
        Assert.True(Shown("UiRoot/CapterPanelTF"));
        Assert.False(Shown("UiRoot/roleSelectPanel"));
        // Hero 3 becomes current with weapon 3 set, with no purchase made in between.
        Assert.Equal((3, 3), (Data.self.curPlayerI, (int)Data.self._savePlayers[3].weaponI));
    }

    [Fact]
    public void NextOnAnUnboughtNewSkinOffersToEvolveAndNoGoesOnWithTheOldSkin()
    {
        Saved("savePassChapterI", 1);
        Saved("_savePlayers1.level", 5);
        OpenHeroes();
        ShowHero(1);
        TapAndWait(Role + "changeSkin/changeBtn");
        Tap(Role + "next");
        Assert.Equal("当前人物未进化，是否花费120钻石进化？", TextOf("UiRoot/tipMessage/messageText"));
        // Closing the evolve offer goes on to the weapon screen with hero 1 in its old skin, since
        // isCurNew is false.
        Tap("UiRoot/tipMessage/close");
        Assert.True(Shown("UiRoot/weaponSelectPanel"));
        Assert.Equal((1, false), (Data.self.curPlayerI, Data.self.isCurNew));
    }

    [Fact]
    public void TheWeaponUnlockAnimationPlaysOnce()
    {
        Saved("savePassChapterI", 1);
        Saved("saveIsWeaponUnlock", 1);
        OpenHeroes();
        Assert.True(Shown(Role + "WeaponUnlock"));
        // Four seconds let the animation run out. The flag is then cleared, so after a restart the
        // animation does not play again.
        Driver.Run(4);
        Assert.False(Shown(Role + "WeaponUnlock"));
        Restart();
        Assert.False(Data.self.saveIsWeaponUnlock);
    }

    [Fact]
    public void TheWeaponUnlockAnimationAlsoEndsOnTheHeroScreenThatTheDeadScreenOpens()
    {
        Saved("savePassChapterI", 1);
        Saved("saveIsWeaponUnlock", 1);
        Launch();
        Enter(1);
        // A 100000-point blow kills the player in chapter 1, and 1.2 seconds bring up the dead
        // screen.
        Player.self.SetReceiveAttack(100000, Vector3.zero, false, hurtEffectType.Normal, DeBuff.Null);
        Driver.Run(1.2f);
        Tap("UiRoot/deadTop/strong");   // the game stays paused under the hero screen
        Driver.Run(4);
        // The animation still has to end, and its flag still has to clear, while the game stays
        // paused.
        Assert.False(Shown(Role + "WeaponUnlock"));
        Assert.False(Data.self.saveIsWeaponUnlock);
    }
}

// M4, M6: the be-stronger hint and panel, the confirm and tip dialogs.
public class StrongAndTipTests : ScreenTest
{
    [Fact]
    public void StrongHintShowsWhileTheHeroCanGrowAndThePanelJumpsToTheUpgrades()
    {
        Saved("savePassChapterI", 1);
        // Pet 4 is owned below its top level, so something can still grow and the hint shows.
        Saved("savePetLevels4", 2);
        OpenHeroes();
        Assert.True(Shown(Role + "strongBtn/strong_tipTF"));
        TapAndWait(Role + "strongBtn");
        Assert.True(Shown("UiRoot/strongPanel/roleUP_tip"));
        // Each button of the strong panel closes the panel and opens the matching screen.
        Tap("UiRoot/strongPanel/weapon");
        Assert.True(Shown("UiRoot/weaponSelectPanel"));
        Assert.False(Shown("UiRoot/strongPanel"));
        Tap(Weapon + "close");
        TapAndWait(Role + "strongBtn");
        Tap("UiRoot/strongPanel/pet");
        Driver.Run(0.5f);
        Assert.True(Shown("UiRoot/petSelectPanel"));
        // Reached from the strong panel, the pet screen's middle control selects pet 0.
        Assert.Equal(0, UiMgr.Self.petSelectPanel.midPetCtl.tempSelectNum);
    }

    [Theory]
    [InlineData(50, 0, 0)]     // nothing left to grow
    [InlineData(50, 3, 0)]     // an owned weapon below level 5
    [InlineData(50, 0, 14)]    // an owned pet below its top level
    public void StrongHintFollowsWhatCanStillGrow(int heroLevel, int weaponLevel, int petLevel)
    {
        Saved("savePassChapterI", 1);
        Saved("_savePlayers0.level", heroLevel);
        // With weaponLevel 0 the weapon is saved unowned and at level 5. The hero is already at
        // 50, so only the weapon and the pet decide the hint.
        Saved("_savePlayers0.saveWeapons2.isHave", weaponLevel > 0 ? 1 : 0);
        Saved("_savePlayers0.saveWeapons2.weaponLevel", weaponLevel > 0 ? weaponLevel : 5);
        Saved("savePetLevels1", petLevel);
        OpenHeroes();
        Assert.Equal(weaponLevel > 0 || petLevel > 0, Shown(Role + "strongBtn/strong_tipTF"));
    }

    [Fact]
    public void SecondSureCloseBuysNothing()
    {
        Saved("savePassChapterI", 1);
        OpenHeroes();
        Tap(Role + "upgradeBtn/Upgrade");
        // Level 1 with no coins makes the upgrade open the coin confirm.
        Assert.True(Shown("UiRoot/secondSurePanel/Gold"));
        Tap("UiRoot/secondSurePanel/close");
        Driver.Run(1.5f);
        Assert.False(Shown("UiRoot/secondSurePanel"));
        // Closing the confirm leaves no payment line at all, even after 1.5 seconds.
        Assert.DoesNotContain("Payment sdkId", log.ToString());
    }

    [Fact]
    public void TipPanelShowsTheMailAndClosesOnItsButton()
    {
        Launch();
        Tap("UiRoot/startPanel/mail");
        // The mail button opens the tip panel with the welcome text, and its sure button hides the
        // panel again.
        Assert.Equal("欢迎来到游戏！", TextOf("UiRoot/tipPanel/tipText"));
        Tap("UiRoot/tipPanel/sure");
        Assert.False(Shown("UiRoot/tipPanel"));
    }
}

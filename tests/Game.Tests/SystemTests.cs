/*
 * Drives the whole game through its start and hero screens to check stamina regain, what a restart
 * keeps, the once-per-session gift pop-ups, the free and paid gift bags, the seven-day reward and
 * fighting power. Each test seeds values with Saved before Launch, then taps UI paths or presses
 * keys. Results are read back from Data.self and UiMgr.Self, and Restart shows what reached the
 * save.
 */
using System;
using com.quatanex.billingsdk.api;
using UnityEngine;
using Xunit;

// S6, S7, S11-S13: stamina, the save, gift pop-ups, fighting power, the seven-day panel.
public class SystemTests : GameTest
{
    [Theory]
    [InlineData(10, 0, 700, 12)]   // two points; the 100 s left over count towards the next
    [InlineData(19, 0, 3000, 20)]  // capped at 20
    [InlineData(38, 1, 3000, 40)]  // a VIP is capped at 40
    public void StaminaComesBackOnePointEveryFiveMinutes(int strength, int vip, int secondsAgo, int expected)
    {
        // Dating the timestamp back lets the launch grant whole points of 300 s each: 700 s is 2
        // points with 100 s over, and 3000 s is 10 points before the cap cuts them.
        long saved = Now - secondsAgo;
        Saved("saveStrength", strength);
        Saved("saveIsVip3", vip);
        Saved("saveStrengthAddTm", saved.ToString());
        Launch(1);
        Assert.Equal(expected, Data.self.saveStrength);
        long added = Convert.ToInt64((string)Data.self.saveStrengthAddTm);
        // The stored time moves only by whole 300 s steps so the remainder is kept: for 700 s it
        // moves 600 s, leaving 100 s towards the next point.
        Assert.Equal(0, (added - saved) % 300);   // moved on by whole points
        Assert.InRange(Now - added, 0, 299);
        // Because the timestamp already moved forward, a second launch grants nothing more.
        Restart(1);
        Assert.Equal(expected, Data.self.saveStrength);
    }

    [Fact]
    public void StaminaWaitsForTheFullFiveMinutes()
    {
        long saved = Now - 299;
        Saved("saveStrength", 5);
        Saved("saveStrengthAddTm", saved.ToString());
        Launch(1);
        long read = Convert.ToInt64((string)Data.self.saveStrengthAddTm);   // the game keeps its reading when it gives a point
        // The clock can pass 300 s while the game launches, so the expected value follows the
        // game's own reading: a point is given only when that reading is at least 300 s after the
        // save.
        Assert.Equal(read - saved >= 300 ? 6 : 5, Data.self.saveStrength);
    }

    [Fact]
    public void WhatThePlayerChangesSurvivesARestart()
    {
        Saved("savePassChapterI", 1);
        Saved("saveCoin", 1000);
        Saved("saveIsTeachWeaponSelect", 1);
        Launch();
        Tap("UiRoot/startPanel/StartBtn/Button");
        Tap("UiRoot/roleSelectPanel/upgradeBtn/Upgrade");
        Tap("UiRoot/roleSelectPanel/next");
        Tap("UiRoot/weaponSelectPanel/weaponImgClick/weapon0");
        Driver.Run(0.5f);
        Tap("UiRoot/weaponSelectPanel/next");
        Tap("UiRoot/CapterPanelTF/capterTF/chapter1");
        Driver.Run(0.2f);
        Assert.NotNull(GameObject.Find("WinPoint"));

        Restart();
        Data d = Data.self;
        // 1000 coins less 150 for the hero upgrade leave 850, and that upgrade gives level 2.
        // Stamina is 15 after entering chapter one. All three are read after the restart, so they
        // were saved.
        Assert.Equal((850, 2, 15), ((int)d.saveCoin, (int)d._savePlayers[0].level, d.saveStrength));
    }

    [Fact]
    public void StartScreenPopsItsGiftsOncePerSession()
    {
        Saved("savePassChapterI", 4);       // the hero screen with no tutorial and no gift
        Saved("_savePlayers3.level", 1);
        Launch();
        Tap("UiRoot/startPanel/StartBtn/Button");
        // Escape returns to the start screen, and the three seconds let its gifts pop up in order:
        // maoPanel, then thPanel once maoPanel is closed.
        Driver.Key(KeyCode.Escape);
        Driver.Run(3);
        Assert.True(Shown("UiRoot/maoPanel"));
        Tap("UiRoot/maoPanel/close");
        Assert.True(Shown("UiRoot/thPanel"));
        Tap("UiRoot/thPanel/close");
        Assert.False(Shown("UiRoot/thPanel"));

        Tap("UiRoot/startPanel/StartBtn/Button");
        Driver.Key(KeyCode.Escape);
        Driver.Run(3);
        // The same route a second time in one session pops neither.
        Assert.False(Shown("UiRoot/maoPanel"));
        Assert.False(Shown("UiRoot/thPanel"));
    }

    [Fact]
    public void MallPopsItsGiftOncePerSession()
    {
        Launch();
        Tap("UiRoot/startPanel/StartBtn/Button");
        Tap("UiRoot/roleSelectPanel/bagsCtl/mallBtn");
        Assert.True(Shown("UiRoot/czPanel"));
        Tap("UiRoot/czPanel/close");
        Tap("UiRoot/mallCenter/close");
        Tap("UiRoot/roleSelectPanel/bagsCtl/mallBtn");
        Assert.False(Shown("UiRoot/czPanel"));
    }

    [Fact]
    public void BoughtGiftIsNotOffered()
    {
        // With saveYiMao set, the chain skips maoPanel and opens at thPanel.
        Saved("saveYiMao", 1);
        Launch();
        Assert.False(Shown("UiRoot/maoPanel"));
        Assert.True(Shown("UiRoot/thPanel"));
    }

    [Fact]
    public void FreeGiftChainGivesItsCoinsAndDiamonds()
    {
        Saved("savePassChapterI", 1);
        Saved("saveSevenLastDay", DateTime.Now.DayOfYear);   // today's seven-day reward taken
        Launch();
        Tap("UiRoot/startPanel/StartBtn/Button");
        Assert.True(Shown("UiRoot/doubleGift/freeBag0"));
        Tap("UiRoot/doubleGift/freeBag0/get");
        // freeBag0 gives 100 coins and 2 diamonds. freeBag1 then adds 200 coins and 5 diamonds,
        // for 300 and 7, and the doubleGift panel closes.
        Assert.Equal((100, 2), ((int)Data.self.saveCoin, (int)Data.self.saveDiamond));
        Assert.True(Shown("UiRoot/doubleGift/freeBag1"));
        Tap("UiRoot/doubleGift/freeBag1/get");
        Assert.Equal((300, 7), ((int)Data.self.saveCoin, (int)Data.self.saveDiamond));
        Assert.False(Shown("UiRoot/doubleGift"));
        Driver.Key(KeyCode.Escape);
        Driver.Run(3);
        Tap("UiRoot/startPanel/StartBtn/Button");
        Assert.False(Shown("UiRoot/doubleGift"));   // the table's cap: once a session
    }

    [Fact]
    public void PaidBagIsCountedAndTheFreeChainNoLongerShows()
    {
        Saved("savePassChapterI", 1);
        Saved("saveSevenLastDay", DateTime.Now.DayOfYear);
        Saved("saveDayPayRmbNum", 6);   // paid on an earlier day
        Saved("saveAllPayRmbNum", 6);
        Launch();
        Tap("UiRoot/startPanel/StartBtn/Button");
        Tap("UiRoot/doubleGift/freeBag0/get");
        Tap("UiRoot/doubleGift/freeBag1/get");
        // From here billing answers each purchase as paid, and the Run below gives that answer
        // time to arrive.
        BillingSDKAPI.answerPaid = true;
        Tap("UiRoot/roleSelectPanel/bagsCtl/SgTF");
        Tap("UiRoot/sgPanel/buy");
        Driver.Run(1.5f);
        // The sgPanel bag adds 24 to both totals (6 + 24 = 30 for the day, 36 overall) and counts
        // one payment.
        Assert.Equal((1, 30, 36), (Data.self.savePayNum, Data.self.saveDayPayRmbNum, Data.self.saveAllPayRmbNum));
        Restart();
        Tap("UiRoot/startPanel/StartBtn/Button");
        Assert.False(Shown("UiRoot/doubleGift"));
    }

    [Fact]
    public void SevenDayPanelOpensOnTheHeroScreenAfterChapterOneAndGivesADaysRewardOnceADay()
    {
        Saved("savePassChapterI", 1);
        Launch();
        Tap("UiRoot/startPanel/StartBtn/Button");
        // While today's seven-day reward is untaken, the seven panel shows and doubleGift does
        // not.
        Assert.True(Shown("UiRoot/seven"));
        Assert.False(Shown("UiRoot/doubleGift"));
        Tap("UiRoot/seven/get");
        Assert.Equal(500, (int)Data.self.saveCoin);
        Assert.False(Shown("UiRoot/seven"));
        Restart();
        Tap("UiRoot/startPanel/StartBtn/Button");
        Assert.False(Shown("UiRoot/seven"));
    }

    [Fact]
    public void FightingPowerFollowsLevelWeaponAndPetsAndTheUpgradePanelRollsIt()
    {
        Launch();
        Assert.Equal(627, UiMgr.Self.playerStats[0].FightingPower);
        Data.self._savePlayers[0].level = 10;
        Data.self.savePetLevels[0] = 1;
        // Level and pet level are written directly, so setFightingPower is called to recompute
        // playerStats.
        UiMgr.Self.setFightingPower();
        // hp (1000 + 10*50 + 120) / 2 + attack 40 + defense (50 + 10*2) + arp 10
        int power = 810 + 40 + 70 + 10;
        Assert.Equal(power, UiMgr.Self.playerStats[0].FightingPower);

        // showUp rolls each digit image to y = digit × 30. 930 reads "0930", so the leading 0 is
        // hidden and 9, 3 and 0 rest at 270, 90 and 0.
        UiMgr.Self.upSuccessPanel.showUp(false);
        Driver.Run(2);
        RectTransform[] digits = UiMgr.Self.upSuccessPanel.powerNumIma;
        Assert.False(digits[0].gameObject.activeSelf);
        for (int i = 1; i < 4; i++)
            Assert.Equal(power.ToString("0000")[i] - '0', Mathf.RoundToInt(digits[i].anchoredPosition3D.y / 30));
        // Two more seconds close the panel and store the new power as the old one for the next
        // roll.
        Driver.Run(2);
        Assert.False(Shown("UiRoot/upSuccessPanel"));
        Assert.Equal(power, UiMgr.Self.playerOldPower[0]);
    }
}

using System;
using UnityEngine;
using Xunit;

// S6, S7, S11, S12: stamina, the save, gift pop-ups, fighting power.
public class SystemTests : GameTest
{
    [Theory]
    [InlineData(10, 0, 700, 12)]   // two points; the 100 s left over are lost with the new time
    [InlineData(19, 0, 3000, 20)]  // capped at 20
    [InlineData(38, 1, 3000, 40)]  // a VIP is capped at 40
    public void StaminaComesBackOnePointEveryFiveMinutes(int strength, int vip, int secondsAgo, int expected)
    {
        Saved("saveStrength", strength);
        Saved("saveIsVip3", vip);
        Saved("saveStrengthAddTm", (Now - secondsAgo).ToString());
        Launch(1);
        Assert.Equal(expected, Data.self.saveStrength);
        Assert.InRange(Now - Convert.ToInt64((string)Data.self.saveStrengthAddTm), 0, 2);
        Restart(1);
        Assert.Equal(expected, Data.self.saveStrength);
    }

    [Fact]
    public void StaminaWaitsForTheFullFiveMinutes()
    {
        Saved("saveStrength", 5);
        Saved("saveStrengthAddTm", (Now - 299).ToString());
        Launch(1);
        Assert.Equal(5, Data.self.saveStrength);
    }

    [Fact]
    public void EverySaveFieldSurvivesARestart()
    {
        Launch();
        Data d = Data.self;
        d.saveCoin = 1234; d.saveDiamond = 56; d.savePetFood = 7; d.saveStrength = 9;
        d.savePassChapterI = 2; d.savePetI = 3; d.savePetLevels[3] = 4; d.saveMissions[1] = 3; d.saveSuiPian[2] = 5;
        d.saveIsVip3 = true; d.saveYiMao = true; d.saveBuyThLib = true; d.saveWeaponBag = true; d.saveXiangchengBag = true;
        d.saveGotVipAwardDay = 100; d.savePayNum = 2; d.saveUpdateVersion = 1;
        d._savePlayers[2].level = 7; d._savePlayers[2].weaponI = 2; d._savePlayers[2].isBuySkin = true; d._savePlayers[2].isHaveWing = true;
        d._savePlayers[2].saveWeapons[2].isHave = true; d._savePlayers[2].saveWeapons[2].weaponLevel = 4; d._savePlayers[2].saveWeapons[2].weaponStageI = 2;
        d._savePlayers[1].saveWeapons[3].isTempUse = true;
        d.SetSaveData();

        Restart();
        d = Data.self;
        Assert.Equal((1234, 56, 7, 9), ((int)d.saveCoin, (int)d.saveDiamond, (int)d.savePetFood, d.saveStrength));
        Assert.Equal((2, 3, 4, 3, 5), ((int)d.savePassChapterI, (int)d.savePetI, (int)d.savePetLevels[3], (int)d.saveMissions[1], (int)d.saveSuiPian[2]));
        Assert.True(d.saveIsVip3 && d.saveYiMao && d.saveBuyThLib && d.saveWeaponBag && d.saveXiangchengBag);
        Assert.Equal((100, 2, 1), (d.saveGotVipAwardDay, d.savePayNum, (int)d.saveUpdateVersion));
        Assert.Equal((7, 2), ((int)d._savePlayers[2].level, (int)d._savePlayers[2].weaponI));
        Assert.True(d._savePlayers[2].isBuySkin && d._savePlayers[2].isHaveWing && d._savePlayers[2].saveWeapons[2].isHave);
        Assert.Equal((4, 2), ((int)d._savePlayers[2].saveWeapons[2].weaponLevel, d._savePlayers[2].saveWeapons[2].weaponStageI));
        Assert.True(d._savePlayers[1].saveWeapons[3].isTempUse);
    }

    [Fact]
    public void NewSaveOwnsTheFirstHeroWithItsFirstWeaponAndFullStamina()
    {
        Launch();
        Data d = Data.self;
        Assert.Equal(1, (int)d._savePlayers[0].level);
        Assert.True(d._savePlayers[0].saveWeapons[0].isHave);
        Assert.Equal(0, (int)d._savePlayers[1].level);
        Assert.Equal(20, d.saveStrength);
        Assert.Equal(-1, (int)d.savePetI);
    }

    [Fact]
    public void StartScreenPopsItsGiftsOncePerSession()
    {
        Saved("savePassChapterI", 4);       // the hero screen with no tutorial and no gift
        Saved("_savePlayers3.level", 1);
        Launch();
        Tap("UiRoot/startPanel/StartBtn/Button");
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
        Assert.False(Shown("UiRoot/maoPanel"));
        Assert.False(Shown("UiRoot/thPanel"));
    }

    [Fact]
    public void BoughtGiftIsNotOffered()
    {
        Saved("saveYiMao", 1);
        Launch();
        Assert.False(Shown("UiRoot/maoPanel"));
        Assert.True(Shown("UiRoot/thPanel"));
    }

    [Fact]
    public void FreeGiftChainGivesItsCoinsAndDiamonds()
    {
        Saved("savePassChapterI", 1);
        Launch();
        Tap("UiRoot/startPanel/StartBtn/Button");
        Assert.True(Shown("UiRoot/doubleGift/freeBag0"));
        Tap("UiRoot/doubleGift/freeBag0/get");
        Assert.Equal((100, 2), ((int)Data.self.saveCoin, (int)Data.self.saveDiamond));
        Assert.True(Shown("UiRoot/doubleGift/freeBag1"));
        Tap("UiRoot/doubleGift/freeBag1/get");
        Assert.Equal((300, 7), ((int)Data.self.saveCoin, (int)Data.self.saveDiamond));
        Assert.False(Shown("UiRoot/doubleGift"));
    }

    [Fact]
    public void FightingPowerFollowsLevelWeaponAndPetsAndTheUpgradePanelRollsIt()
    {
        Launch();
        Assert.Equal(627, UiMgr.Self.uselessData[0].FightingPower);
        Data.self._savePlayers[0].level = 10;
        Data.self.savePetLevels[0] = 1;
        UiMgr.Self.setFightingPower();
        // hp (1000 + 10*50 + 120) / 2 + attack 40 + defense (50 + 10*2) + arp 10
        int power = 810 + 40 + 70 + 10;
        Assert.Equal(power, UiMgr.Self.uselessData[0].FightingPower);

        UiMgr.Self.upSuccessPanel.showUp(false);
        Driver.Run(2);
        RectTransform[] digits = UiMgr.Self.upSuccessPanel.powerNumIma;
        Assert.False(digits[0].gameObject.activeSelf);
        for (int i = 1; i < 4; i++)
            Assert.Equal(power.ToString("0000")[i] - '0', Mathf.RoundToInt(digits[i].anchoredPosition3D.y / 30));
        Driver.Run(2);
        Assert.False(Shown("UiRoot/upSuccessPanel"));
        Assert.Equal(power, UiMgr.Self.playerOldPower[0]);
    }
}

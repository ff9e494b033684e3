/*
 * Checks a hero's weapon screen: the first-visit lesson, moving between weapons by arrow, drag and
 * thumbnail, and unlocking with diamonds or through billing. It also covers upgrade costs and
 * stages, one-key upgrades, the timed deal, and leaving by Next or the back key. OpenWeapons seeds
 * a passed chapter one and the chosen hero, then walks OpenHeroes and ShowHero to the weapon
 * screen. Most tests also set saveIsTeachWeaponSelect so the lesson does not hold the screen.
 * Results are read from Data.self, shown text and the log.
 */
using System;
using com.quatanex.billingsdk.api;
using UnityEngine;
using Xunit;

// W1-W4: browse and equip, unlock, upgrade and one-key, go to the chapter screen.
public class WeaponTests : ScreenTest
{
    /// <summary>
    /// Seeds chapter one as passed and the hero at level 1, then Next on the hero screen opens that
    /// hero's weapons.
    /// </summary>
    void OpenWeapons(int hero = 0)
    {
        Saved("savePassChapterI", 1);
        Saved("_savePlayers" + hero + ".level", 1);
        OpenHeroes();
        ShowHero(hero);
        TapAndWait(Role + "next");
    }

    void ShowWeapon(int weapon)
    {
        TapAndWait(Weapon + "weaponImgClick/weapon" + weapon);
    }

    [Fact]
    public void FirstVisitTeachesTheThumbnailsThenArrowsDragAndThumbnailsEquipAndSaveTheWeapon()
    {
        // Owning weapon 1 gives the later drags an owned weapon to end on and save.
        Saved("_savePlayers0.saveWeapons1.isHave", 1);
        OpenWeapons();
        Assert.True(UiMgr.Self.teachPanel.isTeaching);
        // Tapping the lesson's weapon2 thumbnail ends the lesson and selects weapon 2.
        TapAndWait("UiRoot/teachPanel/weapon2");
        Assert.False(UiMgr.Self.teachPanel.isTeaching);
        Assert.True(Shown(Weapon + "weaponImgClick/weapon2"));
        Assert.Equal((2, "烈焰剑", "火刺", "火海"), ((int)Data.self._savePlayers[0].weaponI, TextOf(Weapon + "weaponInfo/nameText"),
            TextOf(Weapon + "weaponInfo/SkillNames0"), TextOf(Weapon + "weaponInfo/SkillNames1")));
        TapAndWait(Weapon + "moveWeapon/right");
        Assert.Equal((3, "天子剑"), ((int)Data.self._savePlayers[0].weaponI, TextOf(Weapon + "weaponInfo/nameText")));
        // A drag of +150 steps back one weapon, so two drags go from 3 to 1, shown at stage one.
        Assert.True(Driver.Drag(Weapon + "dragArea", 150));
        Driver.Run(0.5f);
        Driver.Drag(Weapon + "dragArea", 150);
        Driver.Run(0.5f);
        Assert.Equal(("寒冰剑", "一段"), (TextOf(Weapon + "weaponInfo/nameText"), TextOf(Weapon + "weaponInfo/StageI")));
        Assert.Equal(UiMgr.Self.playerStats[0].FightingPower.ToString(), TextOf(Weapon + "weaponInfo/PowerText"));
        Restart();
        Assert.Equal(1, (int)Data.self._savePlayers[0].weaponI);
        Assert.True(Data.self.saveIsTeachWeaponSelect);
    }

    [Fact]
    public void ASlowSwipeMovesToTheNextWeaponOnceItHasCoveredTheDistance()
    {
        Saved("saveIsTeachWeaponSelect", 1);
        OpenWeapons();
        ShowWeapon(1);
        // A negative drag steps forward. Even spread over several moves, it switches once the full
        // 150 pixels are covered, here from 1 to 2.
        Assert.True(Driver.Drag(Weapon + "dragArea", -150, 5));    // five moves of 30 pixels
        Driver.Run(0.5f);
        Assert.Equal(2, (int)Data.self._savePlayers[0].weaponI);
    }

    [Fact]
    public void FirstUnlockOffersTheWeaponBagThenDiamondsBuyTheWeapon()
    {
        Saved("saveIsTeachWeaponSelect", 1);
        Saved("saveDiamond", 150);
        OpenWeapons();
        ShowWeapon(1);
        Assert.Equal("100", TextOf(Weapon + "btnCtl/PriceDiamond"));
        // The first unlock opens the weapon bag offer and sets saveIsFirstBuyWeapon without
        // spending. The second tap then takes 100 of the 150 diamonds.
        Tap(Weapon + "btnCtl/UnlockBtn");
        Assert.True(Shown("UiRoot/wgPanel"));
        Assert.True(Data.self.saveIsFirstBuyWeapon);
        Tap(Weapon + "btnCtl/UnlockBtn");
        Assert.Equal(50, (int)Data.self.saveDiamond);
        Assert.True(Data.self._savePlayers[0].saveWeapons[1].isHave);
        Assert.True(Shown("UiRoot/upSuccessPanel"));
        Driver.Run(0.5f);
        Assert.True(Shown(Weapon + "btnCtl/UpgradeBtn"));
    }

    [Fact]
    public void WeaponThreeIsBoughtThroughBilling()
    {
        Saved("saveIsTeachWeaponSelect", 1);
        Saved("saveIsFirstBuyWeapon", 1);
        OpenWeapons();
        ShowWeapon(3);
        Assert.Equal("购买<size=33>8</size>元", TextOf(Weapon + "btnCtl/PriceMoney"));
        // Without answerPaid, billing answers product 16 as unpaid and the weapon stays locked.
        TapAndWait(Weapon + "btnCtl/UnlockBtn", 1.5f);
        Assert.Contains("Payment sdkId 16: unpaid", log.ToString());
        Assert.False(Data.self._savePlayers[0].saveWeapons[3].isHave);
        BillingSDKAPI.answerPaid = true;
        TapAndWait(Weapon + "btnCtl/UnlockBtn", 1.5f);
        Assert.True(Data.self._savePlayers[0].saveWeapons[3].isHave);
        Restart();
        Assert.True(Data.self._savePlayers[0].saveWeapons[3].isHave);
    }

    [Fact]
    public void ShortOfDiamondsTheUnlockBuysAPackThenTheWeapon()
    {
        Saved("saveIsTeachWeaponSelect", 1);
        Saved("saveIsFirstBuyWeapon", 1);
        Saved("saveDiamond", 90);
        OpenWeapons();
        ShowWeapon(1);
        Tap(Weapon + "btnCtl/UnlockBtn");
        // 90 diamonds fall short of the 100 price, so the 20-diamond pack is offered. Paying
        // leaves 90 + 20 - 100 = 10 and unlocks the weapon.
        Assert.Equal("钻石不足，是否确认花费 2 元购买 20", TextOf("UiRoot/secondSurePanel/ConstText"));
        Pay(true);
        Assert.Equal(10, (int)Data.self.saveDiamond);
        Assert.True(Data.self._savePlayers[0].saveWeapons[1].isHave);
    }

    [Theory]
    [InlineData(1, 1000, 0, 1)]   // level 1 to 2 costs coins
    [InlineData(2, 0, 20, 1)]     // levels 2 to 4 cost diamonds; levels 2 and 3 are stage 1
    [InlineData(3, 0, 30, 2)]     // level 4 and up are stage 2
    [InlineData(4, 0, 40, 2)]
    public void WeaponUpgradesCostByLevelAndRaiseTheStage(int level, int coins, int diamonds, int stage)
    {
        Saved("saveIsTeachWeaponSelect", 1);
        Saved("_savePlayers0.saveWeapons1.isHave", 1);
        Saved("_savePlayers0.saveWeapons1.weaponLevel", level);
        Saved("saveCoin", 1000);
        Saved("saveDiamond", 100);
        OpenWeapons();
        ShowWeapon(1);
        // UpgradeNum shows whichever cost applies, so the coin and diamond columns are summed.
        Assert.Equal((coins + diamonds).ToString(), TextOf(Weapon + "btnCtl/UpgradeNum"));
        Tap(Weapon + "btnCtl/UpgradeBtn");
        SaveWeapon w = Data.self._savePlayers[0].saveWeapons[1];
        // For level 3, 30 diamonds leave 70, the weapon reaches level 4 and stage 2.
        Assert.Equal((1000 - coins, 100 - diamonds, level + 1, stage), ((int)Data.self.saveCoin, (int)Data.self.saveDiamond, (int)w.weaponLevel, w.weaponStageI));
        Assert.True(Shown("UiRoot/upSuccessPanel"));
        // Of these rows, only the upgrade from 4 to 5 shows FullLevel.
        Assert.Equal(level == 4, Shown(Weapon + "btnCtl/FullLevel"));
    }

    [Fact]
    public void ACoinShortfallOnWeaponThreeOffersTheEightThousandPack()
    {
        Saved("saveIsTeachWeaponSelect", 1);
        Saved("_savePlayers0.saveWeapons3.isHave", 1);
        Saved("saveCoin", 500);
        OpenWeapons();
        ShowWeapon(3);
        Tap(Weapon + "btnCtl/UpgradeBtn");
        // 500 coins cannot pay weapon three's first upgrade, so the 8000 pack is offered. 500 +
        // 8000 - 5500 means that upgrade cost 3000.
        Assert.Equal("金币不足，是否确认花费 6 元购买 8000", TextOf("UiRoot/secondSurePanel/ConstText"));
        Pay(true);
        Assert.Equal((5500, 2), ((int)Data.self.saveCoin, (int)Data.self._savePlayers[0].saveWeapons[3].weaponLevel));
    }

    [Fact]
    public void OneKeySpendsTheRemainingDiamondStepsForLevelFive()
    {
        Saved("saveIsTeachWeaponSelect", 1);
        Saved("_savePlayers0.saveWeapons1.isHave", 1);
        Saved("_savePlayers0.saveWeapons1.weaponLevel", 3);
        Saved("saveDiamond", 100);
        OpenWeapons();
        ShowWeapon(1);
        // From level 3, one key adds the 30 and 40 diamond steps to make 70. That leaves 30 of 100
        // and puts the weapon at level 5, stage 2.
        Assert.Equal("70", TextOf(Weapon + "btnCtl/OneKeyMoney"));
        Tap(Weapon + "btnCtl/OneKeyTF");
        SaveWeapon w = Data.self._savePlayers[0].saveWeapons[1];
        Assert.Equal((30, 5, 2), ((int)Data.self.saveDiamond, (int)w.weaponLevel, w.weaponStageI));
    }

    [Fact]
    public void NextWithAnUsableWeaponOpensTheChapterScreen()
    {
        Saved("saveIsTeachWeaponSelect", 1);
        OpenWeapons();
        ShowWeapon(0);
        Tap(Weapon + "next");
        Assert.True(Shown("UiRoot/CapterPanelTF"));
        Assert.False(Shown("UiRoot/weaponSelectPanel"));
    }

    [Fact]
    public void NextWithALockedWeaponOffersItAndNoFallsBackToTheBestOwned()
    {
        Saved("saveIsTeachWeaponSelect", 1);
        Saved("_savePlayers0.saveWeapons1.isHave", 1);
        OpenWeapons();
        ShowWeapon(2);
        Tap(Weapon + "next");
        // Weapon 2 is locked, so Next offers it for 200 diamonds. Closing the offer declines and
        // still opens the chapters.
        Assert.Equal("当前武器未购买，是否花费200钻石购买？", TextOf("UiRoot/tipMessage/messageText"));
        Tap("UiRoot/tipMessage/close");
        Assert.True(Shown("UiRoot/CapterPanelTF"));
        Restart();
        // The saved choice becomes weapon 1, the owned weapon seeded here, not the locked weapon
        // 2.
        Assert.Equal(1, (int)Data.self._savePlayers[0].weaponI);
    }

    [Fact]
    public void TheTimeLimitedDealSellsWeaponTwoForDiamonds()
    {
        Saved("saveIsTeachWeaponSelect", 1);
        Saved("saveDiamond", 200);
        // Hero 1's weapon screen opens the timed deal. Buying spends 150 of 200 diamonds and gives
        // that hero weapon 2.
        OpenWeapons(1);
        Assert.True(Shown("UiRoot/timeLimit"));
        Assert.Equal("150", TextOf("UiRoot/timeLimit/priceText"));
        Tap("UiRoot/timeLimit/buy");
        Assert.Equal(50, (int)Data.self.saveDiamond);
        Assert.True(Data.self._savePlayers[1].saveWeapons[2].isHave);
        Assert.False(Shown("UiRoot/timeLimit"));
    }

    [Fact]
    public void TheBackKeyClosesTheDealThenTheWeaponScreen()
    {
        Saved("savePassChapterI", 1);
        Saved("_savePlayers1.level", 1);
        Saved("saveIsTeachWeaponSelect", 1);
        Saved("saveSevenLastDay", DateTime.Now.DayOfYear);   // today's seven-day reward taken
        OpenHeroes();
        Tap("UiRoot/doubleGift/freeBag0/get");      // the free bags hold the back key while they show
        Tap("UiRoot/doubleGift/freeBag1/get");
        ShowHero(1);
        TapAndWait(Role + "next");
        Assert.True(Shown("UiRoot/timeLimit"));
        Assert.Contains("from=武器升级界面 to=限时特惠", log.ToString());
        // Each Escape closes only the top screen: first the deal, then the weapon screen,
        // returning to the heroes.
        Driver.Key(KeyCode.Escape);
        Assert.False(Shown("UiRoot/timeLimit"));
        Assert.True(Shown("UiRoot/weaponSelectPanel"));
        Driver.Key(KeyCode.Escape);
        Assert.False(Shown("UiRoot/weaponSelectPanel"));
        Assert.True(Shown("UiRoot/roleSelectPanel"));
    }
}

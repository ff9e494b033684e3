/*
 * Drives the pet screen, reached from the hero screen, through browsing, sending a pet to fight,
 * buying, upgrading and one-key. It checks the saved pet levels, savePetI, coins, food and
 * diamonds. Saved calls must come before OpenPets, which seeds the passed chapter and then opens
 * the screens. Level reads Data.self.savePetLevels, where 0 means the pet is not owned and 15 is
 * the top. Payments are steered through BillingSDKAPI.answerPaid and checked in the log.
 */
using com.quatanex.billingsdk.api;
using UnityEngine;
using Xunit;

// P1-P4: browse and send to fight, buy, upgrade with coins and food or diamonds, one-key.
public class PetTests : ScreenTest
{
    void OpenPets(int passed = 1)
    {
        Saved("savePassChapterI", passed);
        OpenHeroes();
        TapAndWait(Role + "PetBtn");
    }

    void ShowPet(int pet)
    {
        TapAndWait(PetPanel + "heads/head" + pet);
    }

    int Level(int pet) { return Data.self.savePetLevels[pet]; }

    [Fact]
    public void BrowsingShowsEachPetAndAnOwnedOneIsSentToFight()
    {
        // Pet 4 is owned at level 3 of 15. The pet to its right is unowned, so it shows 0/15 and
        // no fight button.
        Saved("savePetLevels4", 3);
        OpenPets();
        Assert.False(Shown("UiRoot/roleSelectPanel"));
        ShowPet(4);
        Assert.Equal(("国宝", "3/15", "复活"), (TextOf(PetPanel + "petProperty/nameText"), TextOf(PetPanel + "petProperty/level"), TextOf(PetPanel + "petProperty/PassivityAbility")));
        Tap(PetPanel + "fight/fightBtn");
        Assert.Equal(4, (int)Data.self.savePetI);
        // One frame lets the in-fight mark catch up with the new savePetI.
        Driver.Frame();
        Assert.True(Shown(PetPanel + "fight/inFightTF"));
        TapAndWait(PetPanel + "midPetCtl/right");
        Assert.Equal(("火龙果", "0/15"), (TextOf(PetPanel + "petProperty/nameText"), TextOf(PetPanel + "petProperty/level")));
        Assert.False(Shown(PetPanel + "fight/fightBtn"));
        // Dragging right by 150 returns to the previous pet, pet 4.
        Assert.True(Driver.Drag(PetPanel + "dragArea", 150));
        Driver.Run(0.5f);
        Assert.Equal(4, UiMgr.Self.petSelectPanel.midPetCtl.tempSelectNum);
        TapAndWait(PetPanel + "midPetCtl/left");
        Assert.Equal("菠萝战宝", TextOf(PetPanel + "petProperty/nameText"));
        Assert.True(Driver.Drag(PetPanel + "dragArea", -150, 5));    // a slow swipe: five moves of 30 pixels
        Driver.Run(0.5f);
        // The slow swipe counts like a fast one: from the pet left of 4, it goes forward to 4.
        Assert.Equal(4, UiMgr.Self.petSelectPanel.midPetCtl.tempSelectNum);
        Tap(PetPanel + "close");
        Assert.True(Shown("UiRoot/roleSelectPanel"));
        Restart();
        // The pet sent to fight is still set after a restart.
        Assert.Equal(4, (int)Data.self.savePetI);
    }

    [Fact]
    public void PickingAnotherPetWhileAHeadRisesLeavesOnlyTheNewHeadRaised()
    {
        OpenPets();
        Tap(PetPanel + "heads/head1");
        TapAndWait(PetPanel + "heads/head2");
        // As on the hero screen, the interrupted head drops to 0 and the newly picked one rises to
        // 20.
        Assert.Equal((0f, 20f), (Driver.Find(PetPanel + "heads/head1").transform.GetChild(0).localPosition.y,
            Driver.Find(PetPanel + "heads/head2").transform.GetChild(0).localPosition.y));
    }

    [Fact]
    public void APetIsBoughtThroughBillingAndGoesToFight()
    {
        OpenPets();
        ShowPet(1);
        // Pet 1 sells for 6 through sdkId 21. A paid buy owns it at level 1, sends it to fight and
        // swaps the buy button for the upgrade one.
        Assert.Equal("购买<size=33>6</size>元", TextOf(PetPanel + "petCtlBtn/BuyCost"));
        TapAndWait(PetPanel + "petCtlBtn/SummonTF", 1.5f);
        Assert.Contains("Payment sdkId 21: unpaid", log.ToString());
        Assert.Equal(0, Level(1));
        BillingSDKAPI.answerPaid = true;
        TapAndWait(PetPanel + "petCtlBtn/SummonTF", 1.5f);
        Assert.Equal((1, 1), (Level(1), (int)Data.self.savePetI));
        Assert.True(Shown(PetPanel + "petCtlBtn/upLevelTF"));
        Restart();
        Assert.Equal((1, 1), (Level(1), (int)Data.self.savePetI));
    }

    [Theory]
    [InlineData(3, 800, 7)]     // food: 5 * 1.2^(level-1), cut to a whole number; coins: 500 + level * 100
    public void UpgradeSpendsCoinsAndAGrowingAmountOfFood(int level, int coins, int food)
    {
        Saved("savePetLevels0", level);
        Saved("saveCoin", 2000);
        Saved("savePetFood", 20);
        OpenPets();
        ShowPet(0);
        Assert.Equal(coins.ToString(), TextOf(PetPanel + "petCtlBtn/CoinCost"));
        Tap(PetPanel + "petCtlBtn/upLevelTF");
        // At level 3 the cost is 5 * 1.2^2 = 7.2, cut to 7 food, and 500 + 300 = 800 coins, taken
        // from 2000 coins and 20 food.
        Assert.Equal((2000 - coins, 20 - food, level + 1), ((int)Data.self.saveCoin, (int)Data.self.savePetFood, Level(0)));
        Assert.True(Shown("UiRoot/upSuccessPanel"));
    }

    [Fact]
    public void ShortOfFoodTheUpgradeDialogOffersDiamondsOrTheBossChapter()
    {
        Saved("savePetLevels4", 2);
        Saved("saveCoin", 2000);
        Saved("saveDiamond", 20);
        OpenPets(2);    // the boss chapter (4) is unlocked
        ShowPet(4);
        Tap(PetPanel + "petCtlBtn/upLevelTF");
        Assert.True(Shown(PetPanel + "upgradepanel"));
        // Pet 4 at level 2 needs 9 food and none is saved, so the dialog offers 18 diamonds
        // instead.
        Assert.Equal(("升级国宝", "9", "18"), (TextOf(PetPanel + "upgradepanel/NameText"), TextOf(PetPanel + "upgradepanel/FoodCost"), TextOf(PetPanel + "upgradepanel/DiamondCost")));
        Tap(PetPanel + "upgradepanel/upgradeBy");
        // The diamond route replaces both food and coins: 20 - 18 = 2 diamonds, coins stay at
        // 2000, and the pet reaches level 3.
        Assert.Equal((2, 3, 2000), ((int)Data.self.saveDiamond, Level(4), (int)Data.self.saveCoin));
        Assert.False(Shown(PetPanel + "upgradepanel"));

        Tap(PetPanel + "petCtlBtn/upLevelTF");
        // The other route leaves the pet screen for the chapter screen, showing boss chapter 4.
        Tap(PetPanel + "upgradepanel/goCapter");
        Assert.False(Shown("UiRoot/petSelectPanel"));
        Assert.Equal("第4关", TextOf("UiRoot/CapterPanelTF/capterTF/bossChapter/theChapterNum"));
        Assert.True(Shown("UiRoot/CapterPanelTF/capterTF/bossChapter"));
    }

    [Fact]
    public void ShortOfCoinsTheUpgradeBuysACoinPackThenUpgrades()
    {
        Saved("savePetLevels0", 1);
        Saved("savePetFood", 5);
        OpenPets();
        ShowPet(0);
        Tap(PetPanel + "petCtlBtn/upLevelTF");
        Assert.Equal("金币不足，是否确认花费 2 元购买 2000", TextOf("UiRoot/secondSurePanel/ConstText"));
        Pay(false);
        Assert.Equal((0, 1), ((int)Data.self.saveCoin, Level(0)));
        Tap(PetPanel + "petCtlBtn/upLevelTF");
        Pay(true);
        // Level 1 costs 500 + 100 = 600 coins and 5 * 1.2^0 = 5 food. That gives 0 + 2000 - 600 =
        // 1400 coins, no food left, and level 2.
        Assert.Equal((1400, 0, 2), ((int)Data.self.saveCoin, (int)Data.self.savePetFood, Level(0)));
    }

    [Theory]
    [InlineData("upLevelTF", 2)]    // short of coins: the coin pack, then the upgrade
    [InlineData("OneKeyTF", 15)]    // short of diamonds: the diamond pack, then one-key
    public void APaidTopUpUpgradesThePetItWasForThoughThePlayerSwipedToAnother(string button, int levelAfter)
    {
        Saved("savePetLevels0", 1);
        Saved("savePetFood", 5);
        // 600 diamonds are 288 short of one-key's 888, so that path buys the 300-diamond pack
        // before the retry.
        Saved("saveDiamond", 600);
        OpenPets();
        ShowPet(0);
        Tap(PetPanel + "petCtlBtn/" + button);
        BillingSDKAPI.answerPaid = true;
        Tap("UiRoot/secondSurePanel/sure");
        // Swiping away between the confirm and the answer must not redirect the retry: pet 0 gets
        // the upgrade and pet 1 stays at 0.
        ShowPet(1);     // not owned
        Driver.Run(1);
        Assert.Equal((levelAfter, 0), (Level(0), Level(1)));
    }

    [Theory]
    [InlineData(900, false, 12, 15)]   // enough diamonds: 888 spent
    [InlineData(600, true, 12, 15)]    // 288 short: the 300 pack, then the retry
    [InlineData(0, true, 300, 2)]      // no pack covers 888: the biggest one, and the retry still falls short
    public void OneKeyTakesThePetToItsTopLevelForEightHundredEightyEightDiamonds(int diamonds, bool topUp, int diamondsAfter, int levelAfter)
    {
        Saved("savePetLevels2", 2);
        Saved("saveDiamond", diamonds);
        OpenPets();
        ShowPet(2);
        Tap(PetPanel + "petCtlBtn/OneKeyTF");
        // Only the short cases show the pack offer. 600 + 300 = 900 covers 888 and leaves 12,
        // while 0 + 300 falls short and stays at 300 and level 2.
        if (topUp)
        {
            Assert.Equal("钻石不足，是否确认花费 20 元购买 300", TextOf("UiRoot/secondSurePanel/ConstText"));
            Pay(true);
        }
        Assert.Equal((diamondsAfter, levelAfter), ((int)Data.self.saveDiamond, Level(2)));
        // The full-level mark shows only at the top level of 15.
        Assert.Equal(levelAfter == 15, Shown(PetPanel + "petCtlBtn/fullLevelTF"));
    }
}

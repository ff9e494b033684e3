/*
 * Drives the game through its UI, starting from a seeded save, to check the parts of a chapter:
 * choosing it, paying to enter, how a run starts, the win and death screens, revives, the boss
 * chapter's sweep and purchases, and the data-update download. Each test seeds save keys with
 * Saved before Launch, then taps UI paths and steps frames through Driver. It asserts on Shown,
 * TextOf and the Data singleton, and calls Restart where it must check what reached the save.
 * Purchases go through BillingSDKAPI.answerPaid: a buy tapped while it is false changes nothing,
 * and the same buy after setting it true grants the item. Two tests run a loopback TcpListener as
 * the update server, so the test decides whether the download succeeds or fails.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using com.quatanex.billingsdk.api;
using UnityEngine;
using Xunit;

// C1-C3, G4 (the dead screen), G9, G10, S8: choosing a chapter, playing it to its end, leaving it.
public class ChapterTests : GameTest
{
    const string StartBtn = "UiRoot/startPanel/StartBtn/Button";
    const string Chapters = "UiRoot/CapterPanelTF/capterTF/";
    /// <summary>
    /// The boss panel path is built under the chapter list path, so it resolves only inside the
    /// chapter panel's hierarchy.
    /// </summary>
    const string Boss = Chapters + "bossChapter/";

    /// <summary>
    /// Needs an entered chapter, because WinPoint exists only while a level is loaded (it is gone
    /// once the run is left). Moving the hero onto it and running four seconds must bring up the
    /// win panel.
    /// </summary>
    static void Win()
    {
        Player.self.myTF.position = GameObject.Find("WinPoint").transform.position;
        Driver.Run(4);
        Assert.True(Shown("UiRoot/GameWinPanelTF"));
    }

    // Runs while the data update downloads (the download runs on its own thread).
    static void WaitForDownload()
    {
        // Polls at most 1000 times, sleeping 5 ms and stepping one frame each time, and stops as
        // soon as updateGame hides. It never asserts, so callers check the panel themselves after
        // it returns.
        for (int i = 0; i < 1000 && Shown("UiRoot/CapterPanelTF/updateGame"); i++) { Thread.Sleep(5); Driver.Frame(); }
    }

    /// <summary>
    /// A hit of 100000 with no knock direction and no debuff, which these tests rely on to take the
    /// hero to zero hp.
    /// </summary>
    static void Kill() { Player.self.SetReceiveAttack(100000, Vector3.zero, false, hurtEffectType.Normal, DeBuff.Null); }

    [Fact]
    public void ChapterScreenShowsTheUnlockedChaptersAndEnteringSpendsStamina()
    {
        Saved("savePassChapterI", 0);
        Saved("saveIsPlayerUp", 1);
        // A last stamina gain an hour ago makes the stamina full, so the spend on entering
        // restarts the regeneration.
        Saved("saveStrengthAddTm", (Now - 3600).ToString());   // full stamina: the spend restarts the regeneration
        Launch();
        Tap(StartBtn);
        Driver.Frame();
        // head1 then next on the teach panel picks the hero and leads straight to the chapter
        // screen, with no further taps.
        Tap("UiRoot/teachPanel/head1");
        Tap("UiRoot/teachPanel/next");
        Assert.True(Shown("UiRoot/CapterPanelTF"));
        Assert.True(Shown(Chapters + "chapter1"));
        // With no chapter passed, only chapter1 is offered.
        Assert.False(Shown(Chapters + "chapter2"));
        Assert.True(Shown("UiRoot/CapterPanelTF/gbzsBtn/gbBtn"));

        Tap(Chapters + "chapter1");
        Driver.Run(0.2f);
        // Entering costs 5 stamina: the test ends at 15 here, while the download tests, which
        // never enter, keep 20.
        Assert.Equal(15, Data.self.saveStrength);
        Assert.Equal(1, Data.self.curChapterI);
        Assert.False(Shown("UiRoot/CapterPanelTF"));
        Assert.True(Shown("UiRoot/gamePanel"));
        Assert.NotNull(GameObject.Find("WinPoint"));
        // Checks that the tutorial has ended and that the role panel's next button sits directly
        // under its panel.
        Assert.False(UiMgr.Self.teachPanel.isTeaching);
        Assert.Same(UiMgr.Self.roleSelectPanel.transform, UiMgr.Self.roleSelectPanel.next.transform.parent);
    }

    [Fact]
    public void ChapterRunStartsWithTheGoalTheStartDialogueAndTheEntrance()
    {
        // Pet 0 at level 1, so the start checks can see a pet that is hidden during the entrance
        // and shown once control returns.
        Saved("savePetI", 0);
        Saved("savePetLevels0", 1);
        Launch();
        Tap(StartBtn);
        Driver.Frame();
        Tap("UiRoot/teachPanel/next");
        Driver.Run(0.5f);
        Assert.False(UiMgr.Self.teachPanel.isTeaching);
        Assert.Same(UiMgr.Self.roleSelectPanel.transform, UiMgr.Self.roleSelectPanel.next.transform.parent);
        Assert.Equal(Vector3.zero, Player.self.myTF.position);
        Assert.Equal(Vector3.zero, Pet.self.transform.position);
        Assert.True(Shown("UiRoot/gamePanel/chapterGoal/reachEnd"));
        Assert.True(Shown("UiRoot/dialogueTF/AllTF"));
        // The start dialogue holds timeScale at 0. It still closes on its own within the next
        // three seconds of driver time.
        Assert.Equal(0, Time.timeScale);
        Assert.False(Shown("UiRoot/gamePanel/chuChang"));

        Driver.Run(3);
        Assert.False(Shown("UiRoot/dialogueTF"));
        Assert.Equal(1, Time.timeScale);
        Assert.True(Shown("UiRoot/gamePanel/chuChang"));
        // During the entrance animation, chuChang, the hero is out of control and the pet's body
        // is hidden.
        Assert.True(Player.self.IsDisControl);
        Assert.False(Pet.self.bodyTF.gameObject.activeSelf);
        WaitForControl();
        Assert.False(Shown("UiRoot/gamePanel/chuChang"));
        Assert.True(Player.self.robotTF.gameObject.activeSelf && Pet.self.bodyTF.gameObject.activeSelf);
    }

    [Fact]
    public void ReachingTheWinPointSavesTheWinAndItsCoinsPayTheTaughtFirstUpgrade()
    {
        // Marks weapon 0 as lent, so the final check can show that a win clears the lend in the
        // save.
        Saved("_savePlayers0.saveWeapons0.isTempUse", 1);
        Launch();
        Tap(StartBtn);
        Driver.Frame();
        Tap("UiRoot/teachPanel/next");
        // Sixteen seconds with no input reach the win point, because the hero moves on its own in
        // this tutorial run.
        Driver.Run(16);
        Assert.True(Data.self.isGameWin);
        Assert.True(Shown("UiRoot/GameWinPanelTF"));
        Assert.False(Shown("UiRoot/gamePanel"));
        // The win panel counts its drops up over time, so six more seconds pass before the totals
        // are read.
        Driver.Run(6);
        Assert.Equal("150", TextOf("UiRoot/GameWinPanelTF/dropedThings/coin/num"));
        Assert.Equal("10", TextOf("UiRoot/GameWinPanelTF/dropedThings/diamond/num"));
        Tap("UiRoot/GameWinPanelTF/goNextBtn");
        Driver.Run(0.1f);
        Assert.True(Shown("UiRoot/roleSelectPanel"));
        Assert.False(Shown("UiRoot/GameWinPanelTF"));
        Assert.Null(GameObject.Find("WinPoint"));
        Tap("UiRoot/teachPanel/Upgrade");       // the won coins pay the first upgrade the tutorial asks for
        // After the upgrade, hero 0 goes from level 1 to level 2.
        Assert.Equal(2, (int)Data.self._savePlayers[0].level);
        Assert.False(Shown("UiRoot/secondSurePanel"));

        Restart();
        Data d = Data.self;
        // After the restart: the tutorial run's chapter index stays 0, saveMissions[0] holds 3
        // stars, the 150 won coins are all spent on the upgrade (so 0 coins), and the 10 diamonds
        // remain.
        Assert.Equal((0, 3, 0, 10), ((int)d.savePassChapterI, (int)d.saveMissions[0], (int)d.saveCoin, (int)d.saveDiamond));
        Assert.False(d._savePlayers[0].saveWeapons[0].isTempUse);
    }

    [Fact]
    public void AtZeroHpTheDeadScreenShowsAndGivingUpLeadsBackToTheHeroScreen()
    {
        Saved("savePassChapterI", 1);
        Launch();
        Enter(1);
        Kill();
        // 1.2 seconds covers the time from the killing hit to the dead screen.
        Driver.Run(1.2f);
        Assert.True(Shown("UiRoot/deadTop"));
        Assert.Equal(0, Time.timeScale);
        Tap("UiRoot/deadTop/giveUp");
        Driver.Run(0.1f);
        Assert.True(Shown("UiRoot/roleSelectPanel"));
        Assert.False(Shown("UiRoot/deadTop") || Shown("UiRoot/gamePanel"));
        Assert.Equal(1, Time.timeScale);
        // Giving up leaves the passed-chapter index where it was.
        Assert.Equal(1, (int)Data.self.savePassChapterI);
    }

    [Fact]
    public void RevivePetRevivesTheHeroOnceThenTheDeadScreenShows()
    {
        Saved("savePassChapterI", 1);
        // Pet 4 at level 1 gives the run one vip revive, as the next check after entering shows.
        Saved("savePetI", 4);
        Saved("savePetLevels4", 1);
        Launch();
        Enter(1);
        Assert.Equal(1, Data.self.curVipReviveNum);
        Kill();
        Driver.Run(1.2f);
        Assert.False(Shown("UiRoot/deadTop"));
        Assert.True(Shown("UiRoot/gamePanel/vipReliveTF"));
        // The revive uses up the vip revive (1 to 0), counts one revive, and refills hp to the
        // maximum.
        Assert.Equal((0, 1), (Data.self.curVipReviveNum, Data.self.curReviveNum));
        Assert.Equal(Player.self.maxHp, Player.self.curHp);
        Driver.Run(9);  // the revive's shield lasts 8 s
        Kill();
        Driver.Run(1.2f);
        // With the revive used, the second death goes straight to the dead screen.
        Assert.True(Shown("UiRoot/deadTop"));
    }

    [Fact]
    public void AVipStartsEachRunWithARevive()
    {
        Saved("savePassChapterI", 1);
        // Owning the vip gives the same revive with no pet.
        Saved("saveIsVip3", 1);
        Launch();
        Enter(1);
        Kill();
        Driver.Run(1.2f);
        Assert.False(Shown("UiRoot/deadTop"));
        Assert.True(Shown("UiRoot/gamePanel/vipReliveTF"));
        Assert.Equal(Player.self.maxHp, Player.self.curHp);
    }

    [Fact]
    public void BuyingTheVipOnTheDeadScreenRevivesTheHero()
    {
        Saved("savePassChapterI", 1);
        // Skips the weapon-select tutorial so the next button goes straight on to the chapters.
        Saved("saveIsTeachWeaponSelect", 1);
        for (int w = 1; w < 4; w++) Saved("_savePlayers0.saveWeapons" + w + ".isHave", 1);     // whichever weapon the screen shows goes on
        Launch();
        Tap(StartBtn);
        Tap("UiRoot/roleSelectPanel/next");
        Tap("UiRoot/weaponSelectPanel/next");
        Tap(Chapters + "chapter1");
        WaitForControl();
        Kill();
        Driver.Run(1.2f);
        // Revive on the dead screen opens the vip panel. The first buy, while answerPaid is false,
        // leaves the dead screen up.
        Tap("UiRoot/deadTop/revive");
        Tap("UiRoot/vipPanel/buy");
        Driver.Run(1.5f);
        Assert.True(Shown("UiRoot/deadTop"));
        BillingSDKAPI.answerPaid = true;
        Tap("UiRoot/vipPanel/buy");
        Driver.Run(1.5f);
        Assert.False(Shown("UiRoot/deadTop") || Shown("UiRoot/vipPanel"));
        Assert.True(Data.self.saveIsVip3);
        // After the paid buy, the hero is revived at full hp, and one vip revive is still counted
        // for the rest of the run.
        Assert.Equal((1, Player.self.maxHp), (Data.self.curVipReviveNum, Player.self.curHp));
    }

    [Fact]
    public void StoryDialogueAndPauseStopTheRunUntilTheyEnd()
    {
        Saved("savePassChapterI", 0);
        Launch();
        // Opens the chapter screen directly, with no start button and no tutorial.
        UiMgr.Self.CapterPanelTF.capterTF.goSelectChapter();
        Tap(Chapters + "chapter1");
        Driver.Run(1);
        Assert.Equal("拿起武器，跟我来！", TextOf("UiRoot/dialogueTF/dialogueText"));
        Assert.Equal(0, Time.timeScale);
        // Two taps end the story dialogue and give back timeScale 1.
        Tap("UiRoot/dialogueTF/AllTF");
        Tap("UiRoot/dialogueTF/AllTF");
        Assert.False(Shown("UiRoot/dialogueTF"));
        Assert.Equal(1, Time.timeScale);

        WaitForControl();
        Tap("UiRoot/gamePanel/stopBtn");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown("UiRoot/gamePanel/pausePanel"));
        // Page is the logged UI position, which here is the pause page.
        Assert.Equal(LogUiPos.gamePause, Page);
        // Escape closes the pause just as the continue button does below.
        Driver.Key(KeyCode.Escape);
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("UiRoot/gamePanel/pausePanel"));
        Tap("UiRoot/gamePanel/stopBtn");
        Tap("UiRoot/gamePanel/pausePanel/continueBtn");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(LogUiPos.gamePanel, Page);
    }

    [Fact]
    public void BossChapterSweepsAPassedChapterOffersAPetAndEnters()
    {
        // Three chapters passed and 30 diamonds, enough for one 10-diamond sweep.
        Saved("savePassChapterI", 3);
        Saved("saveDiamond", 30);
        for (int w = 1; w < 4; w++) Saved("_savePlayers0.saveWeapons" + w + ".isHave", 1);
        Launch();
        UiMgr.Self.CapterPanelTF.capterTF.goSelectChapter();
        // Tapping chapter3 opens the boss panel instead of entering the level.
        Tap(Chapters + "chapter3");
        Assert.True(Shown(Boss));
        Assert.Equal("第4关", TextOf(Boss + "theChapterNum"));
        Assert.Equal("10", TextOf(Boss + "sweepText"));
        Assert.True(Shown(Boss + "avilableGet2"));

        Tap(Boss + "sweepBtn/sweep");
        // The sweep takes 30 diamonds to 20 and pays 300 coins and 4 pet food. The achievement
        // panel lists coins and pet food and hides the diamond row.
        Assert.Equal((20, 300, 4), ((int)Data.self.saveDiamond, (int)Data.self.saveCoin, (int)Data.self.savePetFood));
        Assert.Equal("+300", TextOf("UiRoot/achievePanel/coin/num"));
        Assert.Equal("+4", TextOf("UiRoot/achievePanel/petFood/num"));
        Assert.False(Shown("UiRoot/achievePanel/diamond"));

        Assert.Equal("6元", TextOf(Boss + "BuyBtn/moneyText"));
        Tap(Boss + "BuyBtn/buy");
        // This buy, made before answerPaid is set, leaves pet 0 at level 0.
        Driver.Run(1.5f);
        Assert.Equal(0, (int)Data.self.savePetLevels[0]);
        BillingSDKAPI.answerPaid = true;
        Tap(Boss + "BuyBtn/buy");
        Driver.Run(1.5f);
        Assert.Equal(1, (int)Data.self.savePetLevels[0]);
        Assert.True(Shown(Boss + "Buied"));

        // Starting from the boss panel spends stamina just as a normal chapter does, bringing it
        // to 15, and loads a level with a Boss object.
        Tap(Boss + "start");
        Driver.Run(0.2f);
        Assert.Equal(15, Data.self.saveStrength);
        Assert.False(Shown(Boss) || Shown("UiRoot/CapterPanelTF"));
        Assert.NotNull(GameObject.Find("Boss"));
    }

    [Fact]
    public void BossChapterOffersAWeaponWithoutPetImagesAndOnceAllIsOwnedHasNoBuyButton()
    {
        Saved("savePassChapterI", 3);
        // Weapons 1 and 2 owned and all five pets at level 1, so the offer is weapon 3 at its own
        // price, with no pet images shown.
        for (int w = 1; w < 3; w++) Saved("_savePlayers0.saveWeapons" + w + ".isHave", 1);
        for (int p = 0; p < 5; p++) Saved("savePetLevels" + p, 1);
        Launch();
        UiMgr.Self.CapterPanelTF.capterTF.goSelectChapter();
        Tap(Chapters + "chapter3");
        CapterPanel.BossChapter boss = UiMgr.Self.CapterPanelTF.capterTF.bossChapter;
        Assert.Equal("8元", TextOf(Boss + "BuyBtn/moneyText"));
        Assert.DoesNotContain(boss.Pets, pet => pet.gameObject.activeInHierarchy);
        BillingSDKAPI.answerPaid = true;
        Tap(Boss + "BuyBtn/buy");
        Driver.Run(1.5f);
        Assert.True(Data.self._savePlayers[0].saveWeapons[3].isHave);

        Tap(Boss + "close");
        Tap(Chapters + "chapter3");
        // Once weapon 3 is owned too, the buy button and its price hide, and exactly one pet image
        // stays visible.
        Assert.False(boss.buy.activeInHierarchy || boss.moneyText.gameObject.activeInHierarchy);
        Assert.Single(boss.Pets, pet => pet.gameObject.activeInHierarchy);
    }

    [Fact]
    public void ChapterNeedingTheDataUpdateDownloadsItFirstThenEntersWithItsCountdown()
    {
        var server = new TcpListener(IPAddress.Loopback, 0);   // holds the response until the updater is seen
        server.Start();
        Saved("savePassChapterI", 4);
        Launch();
        // Points the update address at the listener's ephemeral port.
        Data.self.UpdateAddress = "http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port + "/update.unity3d";
        UiMgr.Self.CapterPanelTF.capterTF.goSelectChapter();
        Tap(Chapters + "chapter4");
        // Chapter4 first asks for the update with a tip; its diamond button starts the download.
        Assert.True(Shown("UiRoot/tipMessage"));
        Tap("UiRoot/tipMessage/diamond");
        Assert.True(Shown("UiRoot/CapterPanelTF/updateGame"));
        // AcceptTcpClient blocks until the game's downloader connects, so the response goes out
        // only while the download is in flight.
        using (TcpClient client = server.AcceptTcpClient())
        {
            var stream = client.GetStream();
            var request = new StreamReader(stream);
            // Reads the request lines up to the blank line that ends the headers, and only then
            // answers.
            while (!string.IsNullOrEmpty(request.ReadLine())) { }
            // The body is exactly the declared 20000 bytes, so the download completes.
            stream.Write(System.Text.Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 20000\r\n\r\n"));
            stream.Write(new byte[20000]);
        }
        server.Stop();
        WaitForDownload();
        Assert.False(Shown("UiRoot/CapterPanelTF/updateGame"));
        // The finished download raises saveUpdateVersion to 1 and costs no stamina.
        Assert.Equal(1, (int)Data.self.saveUpdateVersion);
        Assert.Equal(20, Data.self.saveStrength);

        Tap(Chapters + "chapter4");
        Driver.Run(0.2f);
        Assert.Equal(4, Data.self.curChapterI);
        // The countdown's minutes and seconds are split over two texts, each with its own bracket.
        Assert.Equal("(01", TextOf("UiRoot/gamePanel/chapterGoal/m"));
        Assert.Equal("29)", TextOf("UiRoot/gamePanel/chapterGoal/s"));
        Restart();
        // The new update version survives a restart.
        Assert.Equal(1, (int)Data.self.saveUpdateVersion);
    }

    [Fact]
    public void EndlessChapterSpawnsTheLentMarsAtItsStartPoint()
    {
        Saved("savePassChapterI", 4);
        Saved("saveUpdateVersion", 1);
        Launch();
        Tap(StartBtn);
        Driver.Frame();
        // head3 picks hero 3 for the tutorial's run.
        Tap("UiRoot/teachPanel/head3");
        Tap("UiRoot/teachPanel/next");
        Tap(Chapters + "chapter5");
        WaitForControl();
        Assert.False(UiMgr.Self.teachPanel.isTeaching);
        Assert.Same(UiMgr.Self.roleSelectPanel.transform, UiMgr.Self.roleSelectPanel.next.transform.parent);
        Assert.Equal(3, Player.self.id);
        // Driver.Screen lists what is shown along with its position, and exactly one Hero3 clone
        // must appear in it.
        Assert.Single(Driver.Screen(), shown => shown.StartsWith("Hero3(Clone) at "));
        Assert.True(GameObject.Find("StartPoint").transform.position == Player.self.myTF.position);   // resting on the ground, within float error
        Assert.True(Shown("UiRoot/gamePanel/chapterGoal/wave"));
        // The endless chapter's goal is counted in waves, starting at 0 of 3.
        Assert.Equal("(0/3)", TextOf("UiRoot/gamePanel/chapterGoal/goal"));
    }

    [Fact]
    public void WithoutEnoughStaminaTheChapterOffersStaminaForDiamonds()
    {
        Saved("savePassChapterI", 1);
        Saved("saveStrength", 3);
        Saved("saveDiamond", 25);
        Launch();
        UiMgr.Self.CapterPanelTF.capterTF.goSelectChapter();
        Tap(Chapters + "chapter1");
        Driver.Run(0.2f);
        // With 3 stamina, entering brings up a confirm panel, spends nothing, and loads no level.
        Assert.True(Shown("UiRoot/secondSurePanel"));
        Assert.Equal(3, Data.self.saveStrength);
        Assert.Null(GameObject.Find("WinPoint"));

        Tap("UiRoot/secondSurePanel/sure");
        Driver.Run(0.2f);
        // 25 diamonds minus 20 leaves 5. Stamina goes from 3 to 23 with the 20 bought, minus 5 for
        // entering, which gives 18.
        Assert.Equal((5, 18), ((int)Data.self.saveDiamond, Data.self.saveStrength));
        Assert.NotNull(GameObject.Find("WinPoint"));
    }

    [Fact]
    public void WithoutDiamondsForStaminaTheDiamondPackIsBoughtThroughBillingFirst()
    {
        Saved("savePassChapterI", 1);
        Saved("saveStrength", 3);
        Launch();
        UiMgr.Self.CapterPanelTF.capterTF.goSelectChapter();
        Tap(Chapters + "chapter1");
        Tap("UiRoot/secondSurePanel/sure");
        // With no diamonds, sure goes to billing, and an unpaid answer changes neither diamonds
        // nor stamina.
        Driver.Run(1.5f);
        Assert.Equal((0, 3), ((int)Data.self.saveDiamond, Data.self.saveStrength));
        Assert.Null(GameObject.Find("WinPoint"));

        BillingSDKAPI.answerPaid = true;
        Tap(Chapters + "chapter1");
        Tap("UiRoot/secondSurePanel/sure");
        Driver.Run(1.5f);
        // A paid answer ends with 0 diamonds and the same 18 stamina as the path through diamonds,
        // and the level loads.
        Assert.Equal((0, 18), ((int)Data.self.saveDiamond, Data.self.saveStrength));
        Assert.NotNull(GameObject.Find("WinPoint"));
    }

    [Theory]
    [InlineData(3, true, 2, 3)]    // a worse run keeps the best
    [InlineData(1, false, 3, 3)]   // a better run replaces it
    public void StarsOfAChapterKeepTheirBest(int saved, bool hit, int stars, int kept)
    {
        Saved("savePassChapterI", 1);
        Saved("saveMissions1", saved);
        Launch();
        Enter(1);
        // A hit of 10 during the run costs one star: a run with a hit scores 2 stars, a run
        // without scores 3.
        if (hit) Player.self.SetReceiveAttack(10, Vector3.zero, false, hurtEffectType.Normal, DeBuff.Null);
        Win();
        Assert.Equal(stars, UiMgr.Self.gamePanel.taskShow.starNum);
        // The save keeps the larger of the stored and new stars, so 3 stays over 2, and 1 becomes
        // 3.
        Assert.Equal(kept, (int)Data.self.saveMissions[1]);
    }

    [Fact]
    public void FirstClearGivesItsFirstClearGainsAndReplaysDoNot()
    {
        Saved("savePassChapterI", 0);
        Launch();
        Enter(1);
        Win();
        Driver.Run(6);
        // The first clear raises the passed index to 1 and gives 10 diamonds along with 150 to 200
        // coins.
        Assert.Equal((1, 10), ((int)Data.self.savePassChapterI, (int)Data.self.saveDiamond));
        Assert.InRange((int)Data.self.saveCoin, 150, 200);
        Tap("UiRoot/GameWinPanelTF/goNextBtn");
        Driver.Run(0.1f);

        Enter(1);
        Win();
        Driver.Run(6);
        Assert.Equal(10, (int)Data.self.saveDiamond);
        // The replay adds no diamonds but still pays coins, so the total reaches 300 to 400.
        Assert.InRange((int)Data.self.saveCoin, 300, 400);
    }

    [Fact]
    public void FailedDownloadHidesTheUpdaterAndKeepsTheVersionWhileAskingAgainShowsItsProgress()
    {
        var server = new TcpListener(IPAddress.Loopback, 0);   // takes the request and never answers
        server.Start();
        Saved("savePassChapterI", 4);
        Launch();
        Data.self.UpdateAddress = "http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port + "/update.unity3d";
        UiMgr.Self.CapterPanelTF.capterTF.goSelectChapter();
        Tap(Chapters + "chapter4");
        Tap("UiRoot/tipMessage/diamond");
        // The first request starts the download. Asking again half a second later shows the
        // progress tip at 0%.
        Driver.Run(0.5f);
        Tap(Chapters + "chapter4");
        Tap("UiRoot/tipMessage/diamond");
        Assert.Equal("更新包正在下载中,已下载0%", TextOf("UiRoot/tipPanel/tipText"));

        // Accepting and then closing without an answer makes the download fail.
        server.AcceptTcpClient().Close();
        server.Stop();
        WaitForDownload();
        Assert.False(Shown("UiRoot/CapterPanelTF/updateGame"));
        // The failed download keeps version 0 and still costs no stamina.
        Assert.Equal(0, (int)Data.self.saveUpdateVersion);
        Assert.Equal(20, Data.self.saveStrength);
    }
}

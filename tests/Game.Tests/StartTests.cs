/*
 * Checks launch and the start screen: the opening movie, the delayed start buttons, the back key's
 * walk down the panel stack, the offline path, the calls made through the operator and channel
 * bridges, and the string encryption round trip. Bridge calls are read from the log, and taps,
 * keys and the quit request go through Driver.
 */
using com.quatanex.operatorsdk.api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// S1-S5, S9: the launch, the start screen and the system around it.
public class StartTests : GameTest
{
    const string StartBtn = "UiRoot/startPanel/StartBtn/Button";

    [Fact]
    public void FirstLaunchPlaysTheMovieUnskippablyThenLaterLaunchesLetItBeSkipped()
    {
        Launch();
        Assert.Contains("PlayFullScreenMovie GuoBao.mp4 Hidden", log.ToString());
        // The fallback of 1 would come back if the flag were never written, so reading 0 shows
        // that the first launch cleared it.
        Assert.Equal(0, PlayerPrefs.GetInt("saveIsFirstPlay", 1));
        Assert.NotNull(Driver.Find("UiRoot"));

        Restart();
        Assert.Contains("PlayFullScreenMovie GuoBao.mp4 CancelOnInput", log.ToString());
    }

    [Fact]
    public void StartScreenShowsThePlayerIdThenItsButtonsAfterTwoAndAHalfSeconds()
    {
        Launch(2);
        Assert.Equal("玩家ID：" + OperatorSDKAPI.getUserId(), TextOf("UiRoot/startPanel/uidText"));
        // Right after Launch(2) the buttons are still hidden; they appear after another 1.5
        // seconds.
        Assert.False(Shown(StartBtn));
        Driver.Run(1.5f);
        foreach (string button in new[] { StartBtn, "UiRoot/startPanel/SetBtn", "UiRoot/startPanel/CloseBtn", "UiRoot/startPanel/activity", "UiRoot/startPanel/mail" })
            Assert.True(Shown(button), button);
        Assert.False(Shown("UiRoot/startPanel/btn360"));
        // The activity settings must reach the operator bridge in exactly this form.
        Assert.Contains("OperatorSDKAPI.setActivityUI 0 0 0 0 5_1_1,3_0_0", log.ToString());
    }

    [Fact]
    public void StartButtonOpensTheHeroScreen()
    {
        Launch();
        Tap(StartBtn);
        Assert.True(Shown("UiRoot/roleSelectPanel"));
        Assert.False(Shown("UiRoot/startPanel"));
        // Page records which screen is shown, here selectRole.
        Assert.Equal(LogUiPos.selectRole, Page);
    }

    [Fact]
    public void BackKeyClosesTheTopPanelButNotDuringAPayment()
    {
        Saved("savePassChapterI", 4);       // the hero screen with no tutorial and no gift
        Saved("_savePlayers3.level", 1);
        Launch();
        Tap(StartBtn);
        Tap("UiRoot/roleSelectPanel/bagsCtl/MaoTF");
        Tap("UiRoot/maoPanel/buy");
        // While the payment is pending, the back key is ignored. The 1.5 seconds let the payment
        // finish, so the next press closes the panel.
        Driver.Key(KeyCode.Escape);
        Assert.True(Shown("UiRoot/maoPanel"));
        Driver.Run(1.5f);
        Driver.Key(KeyCode.Escape);
        Assert.False(Shown("UiRoot/maoPanel"));
        Driver.Key(KeyCode.Escape);
        Assert.True(Shown("UiRoot/startPanel"));
        Assert.False(Shown("UiRoot/roleSelectPanel"));

        // On the start screen, the back key calls the operator's exit and requests quit.
        Driver.Key(KeyCode.Escape);
        Assert.Contains("OperatorSDKAPI.exit", log.ToString());
        Assert.True(Driver.QuitRequested);
    }

    [Fact]
    public void BackKeyWaitsForTheFirstTutorial()
    {
        Launch();
        Tap(StartBtn);
        Driver.Frame();
        Assert.True(UiMgr.Self.teachPanel.isTeaching);
        Assert.True(Shown("UiRoot/teachPanel/next"));
        // The back key is ignored while the first tutorial runs, so the hero screen stays open.
        Driver.Key(KeyCode.Escape);
        Assert.True(Shown("UiRoot/roleSelectPanel"));
    }

    [Fact]
    public void WithoutNetworkTheOfflineBagGivesCoinsAndRetriesTheOperator()
    {
        // Offline, the operator is not initialised at launch. Claiming the offline bag grants 200
        // coins, calls setMobileNet, and within 3.5 seconds the init is retried.
        OperatorSDKAPI.hasInternet = false;
        Launch();
        Assert.True(Shown("UiRoot/startPanel/onLineBag"));
        Assert.DoesNotContain("OperatorSDKAPI.init", log.ToString());
        Tap("UiRoot/startPanel/onLineBag/getRewards");
        Assert.Equal(200, (int)Data.self.saveCoin);
        Assert.Contains("OperatorSDKAPI.setMobileNet", log.ToString());
        Assert.False(Shown("UiRoot/startPanel/onLineBag"));
        Driver.Run(3.5f);
        Assert.Contains("OperatorSDKAPI.init", log.ToString());
        Restart();
        Assert.Equal(200, (int)Data.self.saveCoin);
    }

    [Fact]
    public void SdkBridgesReachTheirSdks()
    {
        Launch();
        Tap("UiRoot/startPanel/loginBtn");
        Tap("UiRoot/startPanel/StartBtn/Button");
        Driver.Frame();
        Tap("UiRoot/teachPanel/next");
        Driver.Run(3);
        Tap("UiRoot/gamePanel/stopBtn");
        // The landscape call is made directly, not through a tap.
        SanLiuLing.self.SetLandScape();
        string text = log.ToString();
        // Every bridge must log its init, along with the login, pause and landscape calls
        // triggered above.
        foreach (string call in new[] { "BaiDuSDKAPI.init UnityPlayerActivity True", "AnZhiSDK.init", "SDK360API.init", "BaiDuSDKAPI.gamePause", "AnZhiSDK.login", "SDK360API.isLandScapeLogin True" })
            Assert.Contains(call, text);
    }

    [Fact]
    public void EncryptAndDecryptRoundTripWithAnEightCharacterKey()
    {
        // The key is exactly eight characters, and the text mixes ASCII with CJK characters, so
        // the round trip must keep multibyte characters intact.
        string secret = Common.Encrypt("saveCoin=1200;英雄", "k3y-8chr");
        Assert.NotEqual("saveCoin=1200;英雄", secret);
        Assert.Equal("saveCoin=1200;英雄", Common.Decrypt(secret, "k3y-8chr"));
    }
}

using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void FirstLaunchPlaysTheMovieUnskippablyThenLaterLaunchesLetItBeSkipped()
    {
        Launch();
        Assert.Contains("PlayFullScreenMovie GuoBao.mp4 Hidden", log.ToString());
        Assert.Equal(0, PlayerPrefs.GetInt("saveIsFirstPlay", 1));
        Assert.NotNull(Driver.Find("ReadData"));
        Assert.NotNull(Driver.Find("MovieData"));

        Restart();
        Assert.Contains("PlayFullScreenMovie GuoBao.mp4 CancelOnInput", log.ToString());
    }

    [Fact]
    public void SdkBridgesReachTheirSdks()
    {
        Launch();
        BaiduInit.self.Pause();
        AnZhi.self.Login();
        SanLiuLing.self.SetLandScape();
        string text = log.ToString();
        foreach (string call in new[] { "BaiDuSDKAPI.init UnityPlayerActivity True", "AnZhiSDK.init", "SDK360API.init", "BaiDuSDKAPI.gamePause", "AnZhiSDK.login", "SDK360API.isLandScapeLogin True" })
            Assert.Contains(call, text);
    }

    [Fact]
    public void EncryptAndDecryptRoundTripWithAnEightCharacterKey()
    {
        string secret = Common.Encrypt("saveCoin=1200;英雄", "k3y-8chr");
        Assert.NotEqual("saveCoin=1200;英雄", secret);
        Assert.Equal("saveCoin=1200;英雄", Common.Decrypt(secret, "k3y-8chr"));
    }

    [Fact]
    public void PriceLabelShowsThePriceOfItsProduct()
    {
        Launch();
        var label = new GameObject("price");
        label.SetActive(false);
        label.AddComponent<Text>();
        label.AddComponent<PriceText>().SdkId = 3;
        label.SetActive(true);
        Assert.Equal("29元", label.GetComponent<Text>().text);
    }
}

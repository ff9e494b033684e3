using System;
using System.IO;
using com.quatanex.billingsdk.api;
using com.quatanex.operatorsdk.api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a reset engine and an empty save, and reads what the game logged.
public abstract class GameTest : IDisposable
{
    static readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "game-tests-save-" + Environment.ProcessId);
    readonly TextWriter console = Console.Out;
    protected readonly StringWriter log = new StringWriter();

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", SaveFolder);
        Console.SetOut(log);
        Driver.Reset(true);
        if (Directory.Exists(SaveFolder)) Directory.Delete(SaveFolder, true);
        BillingSDKAPI.answerPaid = false;
        OperatorSDKAPI.hasInternet = true;
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Driver.Reset(true);
        foreach (string line in log.ToString().Split('\n'))
            Assert.False(line.StartsWith("Exception: "), line);
    }

    // A launch as the player makes it: the first scene, then the given seconds.
    protected void Launch(float seconds = 3)
    {
        Driver.Start("Movie");
        Driver.Run(seconds);
    }

    // Ends the run and starts the game again on the same save.
    protected void Restart(float seconds = 3)
    {
        Driver.Reset(false);
        Launch(seconds);
    }

    // A save made before the launch, as an earlier session of the game would have left it.
    protected static void Saved(string key, int value) { PlayerPrefs.SetInt(key, value); PlayerPrefs.Save(); }
    protected static void Saved(string key, string value) { PlayerPrefs.SetString(key, value); PlayerPrefs.Save(); }

    protected static void Tap(string path) { Assert.True(Driver.Tap(path), "not on screen: " + path); }
    protected static bool Shown(string path) { GameObject go = Driver.Find(path); return go != null && go.activeInHierarchy; }
    protected static string TextOf(string path) { return Driver.Find(path).GetComponent<Text>().text; }
    protected static LogUiPos Page { get { return UiMgr.Self.UiPos[UiMgr.Self.UiPos.Count - 1]; } }
    protected static long Now { get { return DateTime.Now.Ticks / 10000000; } }

    // Enters a chapter from the chapter screen, as the weapon screen's next button opens it, and runs until the player has control.
    protected static void Enter(int chapter)
    {
        UiMgr.Self.CapterPanelTF.capterTF.goSelectChapter();
        Tap("UiRoot/CapterPanelTF/capterTF/chapter" + chapter);
        WaitForControl();
    }

    // Runs until the hero has come on stage and the player has control.
    protected static void WaitForControl()
    {
        for (int i = 0; i < 300 && !HasControl; i++) Driver.Frame();
        Assert.True(HasControl);
    }
    static bool HasControl { get { return Player.self != null && Player.self.robotTF.gameObject.activeSelf && !Player.self.IsDisControl; } }
}

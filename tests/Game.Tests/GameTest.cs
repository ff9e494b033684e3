using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a reset engine and an empty save, and reads what the game logged.
public abstract class GameTest : IDisposable
{
    readonly TextWriter console = Console.Out;
    protected readonly StringWriter log = new StringWriter();

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-tests-save"));
        Console.SetOut(log);
        Driver.Reset(true);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Driver.Reset(true);
    }

    // A launch as the player makes it: the first scene, then the given seconds.
    protected void Launch(float seconds = 2)
    {
        Driver.Start("Movie");
        Driver.Run(seconds);
    }

    // Ends the run and starts the game again on the same save.
    protected void Restart(float seconds = 2)
    {
        Driver.Reset(false);
        Launch(seconds);
    }
}

using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The game keeps static state: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A new start of the game in this process: what a new process would have fresh, and the log.
/// </summary>
public abstract class Fresh : IDisposable
{
    protected readonly string prefs = Path.GetTempFileName();
    protected readonly StringWriter log = new StringWriter();

    protected Fresh()
    {
        File.Delete(prefs);
        Console.SetOut(log);
    }

    public void Dispose() => File.Delete(prefs);

    /// <summary>Builds the example's scene, as the app's start does, over the saved prefs.</summary>
    protected GameScene Start(params string[] commands)
    {
        GameController.gameState = GameController.GameState.MENU;
        typeof(GameController).GetField("menuReturns", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
        typeof(PushIconPanel).GetField("HasShowPushAd", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        PlayerController.groundedWheels = 0;
        PlayerController.isDead = false;
        BelviNia.TJAndroid.TJMiniAd.TJMain.Instance = new BelviNia.TJAndroid.TJMiniAd.TJMain();
        TJCfg.config = TJCfg.adOpen = false;
        var scene = new GameScene(prefs);
        foreach (var command in commands)
        {
            scene.Play(command);
        }
        return scene;
    }

    /// <summary>The kit alone on a new TJDK.GO, on the Android player.</summary>
    protected static void Kit()
    {
        Engine.Reset();
        PlayerPrefs.Open(null);
        Application.platform = RuntimePlatform.Android;
    }
}

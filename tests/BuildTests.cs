using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Logger = LoggerDLL.Logger;

public class BuildTests
{
    [Fact]
    public void LoggerSwitchSilencesEveryOverloadAndRestoresOutput()
    {
        List<string> lines = new List<string>();
        System.Action<LogType, string> listener = (type, text) => lines.Add(type + " " + text);
        Debug.onLog += listener;
        try
        {
            Logger.Log("before");
            Logger.IsLoggerActive = false;
            Logger.Log("off");
            Logger.Log("off", null);
            Logger.LogWarning("off");
            Logger.LogWarning("off", null);
            Logger.LogError("off");
            Logger.LogError("off", null);
            Logger.IsLoggerActive = true;
            Logger.LogError("after", null);
        }
        finally
        {
            // The switch is static, so it is restored here too: a failing assertion above can't
            // leave logging off for later tests.
            Logger.IsLoggerActive = true;
            Debug.onLog -= listener;
        }
        // Everything sent while the switch is off is dropped.
        Assert.Equal(new[] { "Log before", "Error after" }, lines);
    }

    [Fact]
    public void SplashShowsVersionThenLoadsGameSceneAfterItsWait()
    {
        TestGame.NewSaveFolder();
        Engine.Clear();
        Engine.SceneLoader = Scenes.Load;
        Scenes.Load(0);
        // The splash wait lies between 4.8 and 5.3 seconds: still scene 0 here, scene 1 after 0.5
        // more.
        Engine.Run(4.8f, Host.FrameStep);
        Assert.Equal("v0.3", GameObject.Find("Version").GetComponent<Text>().text);
        Assert.Equal(0, Scenes.Current);

        Engine.Run(0.5f, Host.FrameStep);
        Assert.Equal(1, Scenes.Current);
        Assert.Null(GameObject.Find("Version"));
        Assert.NotNull(GameObject.Find("Panel - GamePlay"));
    }
}

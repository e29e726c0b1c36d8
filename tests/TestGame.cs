using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game as the example does: scene 1 built by the example's scene code, typed commands
/// through the example's Host, and the log lines collected for the assertions.
/// </summary>
public static class TestGame
{
    public static readonly List<string> Log = new List<string>();

    static TestGame()
    {
        Debug.onLog += (type, text) => Log.Add(text);
    }

    /// <summary>A new player: empty saved data, scene 1 loaded and a second of frames run.</summary>
    public static void Start()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "cricket-tests-" + Guid.NewGuid().ToString("N"));
        Restart();
    }

    /// <summary>Loads scene 1 again over the same saved data, as a restart of the example does.</summary>
    public static void Restart()
    {
        Engine.Clear();
        Log.Clear();
        Engine.SceneLoader = Scenes.Load;
        Scenes.Load(1);
        Engine.Run(1f, Host.FrameStep);
    }

    /// <summary>One typed command of the example, then its half second of frames.</summary>
    public static void Do(string command)
    {
        Host.Execute(command);
    }

    public static T Find<T>(string name) where T : Component
    {
        return Host.Find(name).GetComponent<T>();
    }
}

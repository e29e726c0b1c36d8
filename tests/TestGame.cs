using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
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
    // The billing service's handler lists are static and outlive a scene; a new process would
    // start with them empty, as each test's scene does after Restart.
    static readonly Dictionary<FieldInfo, object> storeEvents = typeof(Soomla.Store.StoreEvents)
        .GetFields(BindingFlags.Public | BindingFlags.Static).ToDictionary(f => f, f => f.GetValue(null));

    static TestGame()
    {
        Debug.onLog += (type, text) => Log.Add(text);
    }

    /// <summary>A new player: empty saved data, scene 1 loaded and a second of frames run.</summary>
    public static void Start()
    {
        NewSaveFolder();
        Restart();
    }

    public static void NewSaveFolder()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "cricket-tests-" + Guid.NewGuid().ToString("N"));
    }

    /// <summary>Loads scene 1 again over the same saved data, as a restart of the example does.</summary>
    public static void Restart()
    {
        Engine.Clear();
        foreach (KeyValuePair<FieldInfo, object> handlers in storeEvents)
            handlers.Key.SetValue(null, handlers.Value);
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

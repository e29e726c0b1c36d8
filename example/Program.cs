using System;
using UnityEngine;

/// <summary>
/// The host's part: loads scene 0, runs frames until the game asks for scene 1, then reads typed
/// commands from standard input, one a line, and runs frames after each.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        Engine.SceneLoader = Scenes.Load;
        Scenes.Load(0);
        while (Scenes.Current == 0 && !Engine.QuitRequested)
            Engine.Step(Host.FrameStep);
        string line;
        while (!Engine.QuitRequested && (line = Console.In.ReadLine()) != null)
        {
            if (line.Trim().Length == 0)
                continue;
            Console.Out.WriteLine("> " + line.Trim());
            Host.Execute(line);
        }
        return 0;
    }
}

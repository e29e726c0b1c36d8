using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The typed commands: the way a player's touches and keys reach the game. Each command is
/// followed by half a second of frames so its effect settles.
/// </summary>
public static class Host
{
    public const float FrameStep = 1f / 30f;
    const float SettleTime = 0.5f;

    public static void Execute(string line)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, 2);
        string command = words[0].ToLowerInvariant();
        string rest = words.Length > 1 ? words[1].Trim() : string.Empty;
        try
        {
            switch (command)
            {
                case "send":
                    string[] parts = rest.Split(new[] { ' ' }, 3);
                    if (parts.Length == 2)
                        Find(parts[0]).SendMessage(parts[1]);
                    else
                        Find(parts[0]).SendMessage(parts[1], parts[2]);
                    break;
                case "click":
                    Click(Find(rest));
                    break;
                case "type":
                    string[] typed = rest.Split(new[] { ' ' }, 2);
                    Find(typed[0]).GetComponent<InputField>().Type(typed.Length > 1 ? typed[1] : string.Empty);
                    break;
                case "key":
                    Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest, true));
                    Engine.Step(FrameStep);
                    break;
                case "wait":
                    Engine.Run(float.Parse(rest, CultureInfo.InvariantCulture), FrameStep);
                    return;
                case "show":
                    Show();
                    return;
                case "quit":
                    Engine.QuitRequested = true;
                    return;
                default:
                    Console.Out.WriteLine("Commands: send <object> <method> [arg], click <object>, type <object> <text>, key <KeyCode>, wait <seconds>, show, quit");
                    return;
            }
        }
        catch (Exception e)
        {
            Console.Out.WriteLine("Cannot do that: " + e.Message);
            return;
        }
        Engine.Run(SettleTime, FrameStep);
    }

    /// <summary>An active object by name or path; names with spaces may be written with '_'
    /// in place of each space.</summary>
    public static GameObject Find(string name)
    {
        GameObject go = GameObject.Find(name) ?? GameObject.Find(name.Replace('_', ' '));
        if (go == null)
            throw new ArgumentException("no active object named '" + name + "'");
        return go;
    }

    /// <summary>What a touch does: a Button's onClick, a Toggle's flip, or a pointer click.</summary>
    public static void Click(GameObject go)
    {
        Button button = go.GetComponent<Button>();
        Toggle toggle = go.GetComponent<Toggle>();
        if (button != null)
            button.Press();
        else if (toggle != null)
            toggle.Press();
        foreach (IPointerClickHandler handler in go.GetComponents<IPointerClickHandler>())
            handler.OnPointerClick(new PointerEventData { position = go.transform.position });
    }

    /// <summary>Prints the texts shown on the screen: every active, non-empty Text.</summary>
    public static void Show()
    {
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.text.Length > 0))
            Console.Out.WriteLine("  [" + text.transform.parent?.name + "/" + text.name + "] " + text.text.Replace("\n", " | "));
    }
}

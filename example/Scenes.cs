using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the scenes of the build: 0 is the version splash, 1 the game's canvas.
/// </summary>
public static class Scenes
{
    public static int Current = -1;

    public static void Load(int index)
    {
        Current = index;
        if (index == 0)
            BuildSplash();
        else
            GameScene.Build();
    }

    static void BuildSplash()
    {
        GameObject canvas = new GameObject("Canvas");
        canvas.SetActive(false);
        canvas.AddComponent<RectTransform>();
        VersionInfoSplash splash = canvas.AddComponent<VersionInfoSplash>();
        splash.version = Ui.Text(canvas.transform, "Version");
        canvas.SetActive(true);
    }
}

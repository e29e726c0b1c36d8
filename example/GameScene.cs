using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene 1: the game's canvas with its screens and the managers the scripts reference, their
/// fields filled as the scene file would. Every root is built inactive and activated at the end,
/// so Awake and OnEnable see the fields set, as on a Unity scene load. Each part of the game adds
/// its screens in its own file (GameScene.*.cs).
/// </summary>
public static partial class GameScene
{
    public static Transform Canvas;
    public static UIManager UI;
    static List<GameObject> roots;

    public static void Build()
    {
        roots = new List<GameObject>();
        UI = Root("UIManager").AddComponent<UIManager>();
        Canvas = Root("Canvas").AddComponent<RectTransform>();
        UI.canvasTransform = Canvas;
        UI.m_Material = new Material();
        UI.fadeColor = new Color32(0, 0, 0, 255);
        BuildLoadingScreen();
        UI.popUpMediatorPrefab = BuildPopUpPrefab();

        BuildCollection();
        BuildMatch();
        BuildHome();
        BuildMultiplayer();
        BuildComponents();

        // The fade image covers the screens, so it comes last among the canvas's children.
        UI.faddingImage = Ui.Image(Canvas, "FadeImage");
        UI.faddingImage.gameObject.SetActive(false);
        foreach (GameObject root in roots)
            root.SetActive(true);
    }

    static partial void BuildCollection();
    static partial void BuildMatch();
    static partial void BuildHome();
    static partial void BuildMultiplayer();
    static partial void BuildComponents();

    /// <summary>A root object of the scene, activated once the whole scene is built.</summary>
    public static GameObject Root(string name)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        roots.Add(go);
        return go;
    }

    static void BuildLoadingScreen()
    {
        LoadingMediator loading = Ui.Add<LoadingMediator>(Canvas, "Panel - Loading", false);
        loading.slider = Ui.Slider(loading.transform, "Slider", 0);
        loading.textMsg = Ui.Text(loading.transform, "Message");
        UI.loadingScreen = loading;
        UI.loadingView = loading.gameObject;
    }

    static PopUpMediator BuildPopUpPrefab()
    {
        GameObject prefab = Engine.CreatePrefab("PopUp");
        prefab.AddComponent<RectTransform>();
        PopUpMediator pop = prefab.AddComponent<PopUpMediator>();
        Transition transition = prefab.AddComponent<Transition>();
        transition.scaleCurve = AnimationCurve.Linear(0, 0, 1, 1);
        pop.rectTransform = (RectTransform)prefab.transform;
        pop.titleText = Ui.Text(prefab.transform, "Title");
        pop.msgText = Ui.Text(prefab.transform, "Message");
        pop.yesButton = Ui.Button(prefab.transform, "Yes", pop, "OnYesPressed");
        pop.noButton = Ui.Button(prefab.transform, "No", pop, "OnNoPressed");
        pop.cancelButton = Ui.Button(prefab.transform, "Cancel", pop, "OnCancelPressed");
        pop.yesText = Ui.Text(pop.yesButton.transform, "Text");
        pop.noText = Ui.Text(pop.noButton.transform, "Text");
        pop.cancelText = Ui.Text(pop.cancelButton.transform, "Text");
        return pop;
    }
}

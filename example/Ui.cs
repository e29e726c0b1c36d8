using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Makes the UI objects a scene holds, as the editor would: each under its parent, with a
/// RectTransform, and buttons whose click calls a method by name (a persistent listener).
/// </summary>
public static class Ui
{
    public static GameObject Node(Transform parent, string name, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.AddComponent<RectTransform>();
        if (parent != null)
            go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    public static T Add<T>(Transform parent, string name, bool active = true) where T : Component
    {
        return Node(parent, name, active).AddComponent<T>();
    }

    public static Text Text(Transform parent, string name, string text = "")
    {
        Text t = Add<Text>(parent, name);
        t.text = text;
        return t;
    }

    public static Image Image(Transform parent, string name)
    {
        Image image = Add<Image>(parent, name);
        image.sprite = Sprite(name);
        return image;
    }

    /// <summary>A button that calls target.method (with arg when given) on click.</summary>
    public static Button Button(Transform parent, string name, Object target = null, string method = null, object arg = null)
    {
        Image image = Image(parent, name);
        Button button = image.gameObject.AddComponent<Button>();
        button.targetGraphic = image;
        if (target != null)
            button.onClick.AddPersistentListener(target, method, arg);
        return button;
    }

    public static Toggle Toggle(Transform parent, string name, bool isOn = false, ToggleGroup group = null)
    {
        Toggle toggle = Add<Toggle>(parent, name);
        toggle.group = group;
        toggle.isOn = isOn;
        return toggle;
    }

    public static Slider Slider(Transform parent, string name, float value = 1)
    {
        Slider slider = Add<Slider>(parent, name);
        slider.value = value;
        return slider;
    }

    public static InputField Input(Transform parent, string name)
    {
        InputField input = Add<InputField>(parent, name);
        input.textComponent = Text(input.transform, "Text");
        return input;
    }

    /// <summary>A blank placeholder sprite: the game's art is not part of the scripts.</summary>
    public static Sprite Sprite(string name)
    {
        Sprite sprite = UnityEngine.Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
        sprite.name = name;
        return sprite;
    }
}

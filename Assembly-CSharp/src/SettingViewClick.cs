using UnityEngine;

/// <summary>
/// The in-match settings button: it pauses the game and opens the pause panel (or, in a
/// multiplayer match, the quit question). isGamepause stays set until the player resumes.
/// </summary>
public class SettingViewClick : MonoBehaviour
{
    public static SettingViewClick instance;

    public bool isGamepause;

    void Awake()
    {
        instance = this;
    }

    public void OnClick()
    {
        isGamepause = true;
        SoundManager.Instance.PlayButtonTapSound();
        UIManager.instance.gamePlayMediator.OnSettingClick();
    }
}

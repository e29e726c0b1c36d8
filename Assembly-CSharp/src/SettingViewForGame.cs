/*
 * In-game pause panel that freezes game time while open, lets the player change sound and music
 * levels, and closes by resuming, restarting or going home. OnShow sets the time scale to zero and
 * slides the panel in. Each close path runs AnimationOut with a callback that does its work after
 * the slide-out, and the panel is then destroyed. Both animations advance on unscaled time, so
 * they still play while the game is paused. Slider changes are written to GameData at once and
 * broadcast through SoundManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SettingViewForGame : MonoBehaviour
{
    public Button onHome;
    public Button onResume;
    public Button onRestart;


    [Space(10)]
    public Slider gameSoundSlider;
    public Slider gameMusicSlider;

    #region Animation related things

    public Image alphaImage;
    public RectTransform rt;

    [Space(10)]
    public Vector2 fromPosition;
    public Vector2 targetPosition;
    public AnimationCurve posAnimationCurve;

    [Space(10)]
    public Vector2 fromSize;
    public Vector2 targetSize;
    public AnimationCurve sizeAnimationCurve;

    [Space(10)]
    public AnimationCurve alpha;

    #endregion //Animation related things



    #region Singleton

    /// <summary>
    /// Static handle to the most recently awakened panel.
    /// </summary>
    public static SettingViewForGame instance;

    void Awake()
    {
        instance = this;
    }

    #endregion //Singleton

    #region Unity Callbacks

    void OnEnable()
    {
        // Sliders take the stored levels before listeners are attached, so this initial assignment
        // does not fire the change callbacks.
        gameSoundSlider.value = GameData.Instance.Sound;
        gameMusicSlider.value = GameData.Instance.Music;

        gameSoundSlider.onValueChanged.AddListener(OnGameSoundLevelChange);
        gameMusicSlider.onValueChanged.AddListener(OnGameMusicLevelChange);
    }

    void OnDisable()
    {
        gameSoundSlider.onValueChanged.RemoveAllListeners();
        gameMusicSlider.onValueChanged.RemoveAllListeners();
    }

    #endregion //Unity Callbacks

    #region Callbacks

    /// <summary>
    /// Every slider step saves the level and raises SoundManager's change event with the new value.
    /// </summary>
    private void OnGameSoundLevelChange(float value)
    {
        Debug.Log(value);
        LoggerDLL.Logger.Log(value);
        GameData.Instance.Sound = value;
        SoundManager.RaiseOnSoundChange(value);
    }

    private void OnGameMusicLevelChange(float value)
    {
        Debug.Log(value);
        LoggerDLL.Logger.Log(value);
        GameData.Instance.Music = value;
        SoundManager.RaiseOnMusicChange(value);
    }

    #endregion //Callbacks



    #region Animation

    public void OnShow()
    {
        // Game time stops here; every close path sets the time scale back to 1.
        Time.timeScale = 0;
        StartCoroutine(AnimationIn());
    }


    public void OnRestart()
    {
        Debug.Log("On Restart called ! ! !");
        // Game state is reset before the slide-out while the time scale is still zero; the new
        // game starts only in the callback, once the slide-out finishes.
        GameManager.instance.aiManager.Reset();
        UIManager.instance.gamePlayMediator.Reset();
        UIManager.instance.gamePlayMediator.gamePlayView.Reset();
        GameManager.instance.ResetAllData();
        StartCoroutine(AnimationOut(
            delegate
            {
                Time.timeScale = 1f;
                SoundManager.Instance.StopInGameSound();
                UIManager.instance.gamePlayMediator.gameObject.SetActive(true);
                // Restarts with the same game config as the game just left.
                GameManager.instance.StartGameThread(GameManager.instance.gameConfig);
            }
            ));
    }

    public void OnHome()
    {
        // The time scale returns to 1 before the slide-out here, while restart restores it only in
        // the callback.
        Time.timeScale = 1;
        Debug.Log("Home clicked . . .");
        CardDatabase.instance.SaveMasterGameData();
        StartCoroutine(AnimationOut(
            delegate
            {
                SoundManager.Instance.StopInGameSound();
                // Cards are settled and all game state reset before the home screen is shown with
                // a 0.2 second transition.
                CardDatabase.instance.AddWinCards();
                CardDatabase.instance.RemoveLooseCards();
                GameManager.instance.aiManager.Reset();
                UIManager.instance.gamePlayMediator.Reset();
                UIManager.instance.gamePlayMediator.gamePlayView.Reset();
                GameManager.instance.ResetAllData();
                UIManager.instance.gamePlayMediator.gamePlayView.sceneGameObject.SetActive(false);

                UIManager.instance.ChangeScreen(UIManager.instance.gameMediator, UIManager.instance.homeMediator, 0.2f, null);
            }));
    }
    public void OnResume()
    {
        // Clears the pause flag held by SettingViewClick; the slide-out callback has nothing to
        // do.
        SettingViewClick.instance.isGamepause = false;
        Time.timeScale = 1f;
        StartCoroutine(AnimationOut(
            delegate
            {

            }));
    }

    IEnumerator AnimationIn()
    {
        float time = 0f;
        Color color = alphaImage.color;
        while (time <= 1f)
        {
            rt.anchoredPosition = Vector2.Lerp(fromPosition, targetPosition, posAnimationCurve.Evaluate(time)); ;
            rt.sizeDelta = Vector2.Lerp(fromSize, targetSize, sizeAnimationCurve.Evaluate(time));

            color.a = alpha.Evaluate(time);
            alphaImage.color = color;

            yield return 0;
            // Unscaled time keeps the loop moving at time scale zero; the factor 3 makes it last
            // about a third of a second, roughly 20 frames at 60 fps.
            time += Time.unscaledDeltaTime * 3;
        }

        //Final
        rt.anchoredPosition = Vector2.Lerp(fromPosition, targetPosition, 1);
        // Lerp with 1 returns the target, so the panel lands exactly there whatever time the last
        // frame reached.
        rt.sizeDelta = Vector2.Lerp(fromSize, targetSize, 1);
        yield return 0;

        // Needs a CanvasGroup on this object; input is enabled only once the panel is in place.
        GetComponent<CanvasGroup>().interactable = true;

    }

    IEnumerator AnimationOut(Action action)
    {
        float time = 0f;

        // The exit point is the start point mirrored on x, so the panel leaves on the side
        // opposite to where it entered.
        Vector3 _target = fromPosition;
        _target.x *= -1;

        Color color = alphaImage.color;

        while (time <= 1f)
        {
            rt.anchoredPosition = Vector2.Lerp(targetPosition, _target, posAnimationCurve.Evaluate(time)); ;
            rt.sizeDelta = Vector2.Lerp(targetSize, fromSize, sizeAnimationCurve.Evaluate(time));

            // Plays the alpha curve backwards, fading the alpha image out.
            color.a = alpha.Evaluate(1 - time);
            alphaImage.color = color;

            yield return 0;
            time += Time.unscaledDeltaTime * 3;
        }

        //Final
        rt.anchoredPosition = Vector2.Lerp(targetPosition, _target, 1);
        rt.sizeDelta = Vector2.Lerp(targetSize, fromSize, 1);

        yield return 0;
        // The callback runs before Destroy, while the panel still exists.
        action();
        Destroy(gameObject);
    }
    #endregion //Animation
}

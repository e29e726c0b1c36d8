using System.Collections;
using UnityEngine;
using UnityEngine.UI;
#if UNITY_IOS
using UnityEngine.SocialPlatforms.GameCenter;
#endif

public class SettingView : MonoBehaviour
{
    public static SettingView instance;

    public Toggle[] gameDifficultyToggle;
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

    void Awake()
    {
        instance = this;
    }

    #endregion //Singleton

    #region Unity Callbacks

    void OnEnable()
    {

        for (int i = 0; i < gameDifficultyToggle.Length; i++)
        {
            gameDifficultyToggle[i].isOn = false;
        }
        gameDifficultyToggle[(int)CardDatabase.instance.GameDifficulty].isOn = true;

        gameDifficultyToggle[0].onValueChanged.AddListener(OnGameDifficultyEasy);
        gameDifficultyToggle[1].onValueChanged.AddListener(OnGameDifficultyMedium);
        gameDifficultyToggle[2].onValueChanged.AddListener(OnGameDifficultyHard);

        gameSoundSlider.value = GameData.Instance.Sound;
        gameMusicSlider.value = GameData.Instance.Music;

        gameSoundSlider.onValueChanged.AddListener(OnGameSoundLevelChange);
        gameMusicSlider.onValueChanged.AddListener(OnGameMusicLevelChange);

    }

    void OnDisable()
    {
        for (int i = 0; i < gameDifficultyToggle.Length; i++)
        {
            gameDifficultyToggle[i].onValueChanged.RemoveAllListeners();
        }

        gameSoundSlider.onValueChanged.RemoveAllListeners();
        gameMusicSlider.onValueChanged.RemoveAllListeners();
    }

    #endregion //Unity Callbacks

    #region Callbacks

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

    void OnGameDifficultyEasy(bool value)
    {
        //Easy active
        CardDatabase.instance.GameDifficulty = GameDifficultyMode.Easy;

    }
    void OnGameDifficultyMedium(bool value)
    {
        //Medium Active
        CardDatabase.instance.GameDifficulty = GameDifficultyMode.Medium;


    }
    void OnGameDifficultyHard(bool value)
    {
        //Hard active
        CardDatabase.instance.GameDifficulty = GameDifficultyMode.Hard;


    }

    public void OnBack()
    {
        HomeView.instance.isSettingOn = false;
        SoundManager.Instance.PlaySwishedOutSound();
        CardDatabase.instance.SaveOtherGameData();
        StartCoroutine(AnimationOut());
    }

    #endregion //Callbacks

    #region Animation

    public void OnShow()
    {
        SoundManager.Instance.PlaySwishedInSound();
        StartCoroutine(AnimationIn());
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
            time += Time.deltaTime * 3;
        }

        //Final
        rt.anchoredPosition = Vector2.Lerp(fromPosition, targetPosition, 1);
        rt.sizeDelta = Vector2.Lerp(fromSize, targetSize, 1);
        yield return 0;

        GetComponent<CanvasGroup>().interactable = true;

    }

    IEnumerator AnimationOut()
    {
        float time = 0f;

        Vector3 _target = fromPosition;
        _target.x *= -1;

        Color color = alphaImage.color;

        while (time <= 1f)
        {
            rt.anchoredPosition = Vector2.Lerp(targetPosition, _target, posAnimationCurve.Evaluate(time)); ;
            rt.sizeDelta = Vector2.Lerp(targetSize, fromSize, sizeAnimationCurve.Evaluate(time));

            color.a = alpha.Evaluate(1 - time);
            alphaImage.color = color;

            yield return 0;
            time += Time.deltaTime * 3;
        }

        //Final
        rt.anchoredPosition = Vector2.Lerp(targetPosition, _target, 1);
        rt.sizeDelta = Vector2.Lerp(targetSize, fromSize, 1);

        yield return 0;

        Destroy(gameObject);
    }
    #endregion //Animation
}

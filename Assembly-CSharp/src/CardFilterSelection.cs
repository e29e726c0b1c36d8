/*
 * Drives a slide-in filter panel with ten toggles for card tier, player role and match format.
 * Show flips the open state and starts the Animation coroutine; isCoroutineRunning makes Show
 * ignore calls while a slide is in progress. Each toggle change, wired in Awake, packs all ten
 * states into a FilterValue and raises onValueChange. Closing the panel packs them again and
 * raises onValueChangeAfterWindowClose, and onFilterWindowChange fires after every open or close
 * finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CardFilterSelection : MonoBehaviour {
  public Image btn;
  public Toggle sliverCards;
  public Toggle goldCards;
  public Toggle platinumCards;
  public Toggle bronzeCards;
  public Toggle batsmenCards;
  public Toggle bowlerCards;
  public Toggle wicketKeeper;
  public Toggle allRounder;
  public Toggle IPL;
  public Toggle ODI;
  public RectTransform target;
  public AlphaLerp alphaLerp;
  public Vector2 from;
  public Vector2 to;
  /// <summary>
  /// Progress added per second, so a slide lasts about 1/speed seconds: the default of 1/3 gives
  /// roughly three seconds.
  /// </summary>
  public float speed = 1f / 3f;
  public bool isShow;
  public AnimationCurve animationCurve;
  public Sprite leftArrow;
  public Sprite rightArrow;
  public bool isCoroutineRunning;
  public delegate void OnFilterWindowChange(bool isShow);
  public event OnFilterWindowChange onFilterWindowChange;
  public delegate void OnValueChange(FilterValue value);
  public event OnValueChange onValueChange;
  public event OnValueChange onValueChangeAfterWindowClose;
  public static CardFilterSelection instance;

  public void Show() {
    if (!isCoroutineRunning) {
      Debug.Log("In Show :)");
      gameObject.SetActive(true);
      // isShow flips here and not in the coroutine, so a call while the panel is hidden opens it
      // and a call while it is shown closes it.
      isShow = !isShow;
      StartCoroutine(Animation(isShow));
    }
  }

  IEnumerator Animation(bool show) {
    isCoroutineRunning = true;
    yield return 0;
    if (show) {
      GameManager.instance.isFilterMenuOn = true;
      SoundManager.Instance.PlaySwishedInSound();
      alphaLerp.targetImage.enabled = true;
      // Opening starts from `from` and closing starts from `to`; both then run the same loop, with
      // lerpValue reversed for closing.
      target.anchoredPosition = from;
      btn.sprite = rightArrow;
    } else {
      GameManager.instance.isFilterMenuOn = false;
      SoundManager.Instance.PlaySwishedOutSound();
      target.anchoredPosition = to;
    }
    yield return 0;
    float time = 0;
    while (time < 1) {
      // Closing counts down: at time 0.25, lerpValue is 0.75, so the panel sits three quarters of
      // the way along the curve and the alpha matches.
      float lerpValue = show ? time : 1f - time;
      target.anchoredPosition = Utility.LerpWithoutClamp(from, to, animationCurve.Evaluate(lerpValue));
      alphaLerp.alphaLerpValue = lerpValue;
      time += Time.deltaTime * speed;
      yield return 0;
    }
    yield return 0;
    // The loop ends once time reaches 1, usually past the last drawn step, so the end position is
    // set exactly here.
    if (show) {
      target.anchoredPosition = to;
    } else {
      // On close, the backdrop image is disabled, the left arrow is restored and the panel is
      // deactivated before the final filter state is reported.
      target.anchoredPosition = from;
      alphaLerp.targetImage.enabled = false;
      btn.sprite = leftArrow;
      gameObject.SetActive(false);
      FilterValue value = new FilterValue(sliverCards.isOn, goldCards.isOn, platinumCards.isOn, bronzeCards.isOn,
        batsmenCards.isOn, bowlerCards.isOn, wicketKeeper.isOn, allRounder.isOn, IPL.isOn, ODI.isOn);
      if (onValueChangeAfterWindowClose != null) {
        onValueChangeAfterWindowClose(value);
      }
    }
    // The guard is released before onFilterWindowChange runs, so a handler can call Show again.
    isCoroutineRunning = false;
    if (onFilterWindowChange != null) {
      onFilterWindowChange(show);
    }
  }

  public void Awake() {
    instance = this;
    sliverCards.onValueChanged.AddListener(OnToggleValueChange);
    goldCards.onValueChanged.AddListener(OnToggleValueChange);
    platinumCards.onValueChanged.AddListener(OnToggleValueChange);
    bronzeCards.onValueChanged.AddListener(OnToggleValueChange);
    batsmenCards.onValueChanged.AddListener(OnToggleValueChange);
    bowlerCards.onValueChanged.AddListener(OnToggleValueChange);
    wicketKeeper.onValueChanged.AddListener(OnToggleValueChange);
    allRounder.onValueChanged.AddListener(OnToggleValueChange);
    IPL.onValueChanged.AddListener(OnToggleValueChange);
    ODI.onValueChanged.AddListener(OnToggleValueChange);
  }
  public void OnDestroy() {
    sliverCards.onValueChanged.RemoveListener(OnToggleValueChange);
    goldCards.onValueChanged.RemoveListener(OnToggleValueChange);
    platinumCards.onValueChanged.RemoveListener(OnToggleValueChange);
    bronzeCards.onValueChanged.RemoveListener(OnToggleValueChange);
    batsmenCards.onValueChanged.RemoveListener(OnToggleValueChange);
    bowlerCards.onValueChanged.RemoveListener(OnToggleValueChange);
    wicketKeeper.onValueChanged.RemoveListener(OnToggleValueChange);
    allRounder.onValueChanged.RemoveListener(OnToggleValueChange);
    IPL.onValueChanged.RemoveListener(OnToggleValueChange);
    ODI.onValueChanged.RemoveListener(OnToggleValueChange);
  }

  /// <summary>
  /// The flag is only logged. Every toggle's current isOn is read, so subscribers always receive a
  /// full snapshot whichever toggle changed.
  /// </summary>
  public void OnToggleValueChange(bool flag) {
    print("OnToggleValueChange " + flag);
    FilterValue value = new FilterValue(sliverCards.isOn, goldCards.isOn, platinumCards.isOn, bronzeCards.isOn,
        batsmenCards.isOn, bowlerCards.isOn, wicketKeeper.isOn, allRounder.isOn, IPL.isOn, ODI.isOn);
    if (onValueChange != null) {
      onValueChange(value);
    }
  }

  public void DefaultValue() {
    // Setting isOn on a UI Toggle raises onValueChanged when the value actually changes, so
    // onValueChange may fire once for each toggle flipped here.
    sliverCards.isOn = IPL.isOn = allRounder.isOn = wicketKeeper.isOn = bowlerCards.isOn = batsmenCards.isOn = bronzeCards.isOn = platinumCards.isOn = goldCards.isOn = true;
    ODI.isOn = false;
  }
  /// <summary>
  /// Turns on every tier and role toggle and makes IPL and ODI exclusive: true gives IPL on and ODI
  /// off, and false gives the reverse.
  /// </summary>
  public void SetDefaultValue(bool isIPL) {
    sliverCards.isOn = allRounder.isOn = wicketKeeper.isOn = bowlerCards.isOn = batsmenCards.isOn = bronzeCards.isOn = platinumCards.isOn = goldCards.isOn = true;
    IPL.isOn = isIPL;
    ODI.isOn = !isIPL;
  }


  /// <summary>
  /// Parameterless wrapper, usable from a UnityEvent that passes no argument.
  /// </summary>
  public void SetIPLValue() {
    SetDefaultValue(true);
  }

  public void SetODIValue() {
    SetDefaultValue(false);
  }
}

/*
 * Shows one player card with its stats, flips it between back and front, zooms it to the canvas
 * centre, and turns taps into static events. Awake builds propertyViewAttributeMapper, which ties
 * each stat's runtime type to a label, a press handler and one of the propertyViews. SetData later
 * fills those views from a card's data. A press on a stat raises the generic onPropertyClickd and
 * then that stat's own event. Every enabled card also listens to CardPropertyComparator's events
 * and shows the chosen stat's name and its own value in a label; SetData must run before the front
 * is shown, because the front sprite comes from the theme it loads.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

/// <summary>
/// Bundles one stat's label, press callback, property type and view, so a single dictionary lookup
/// by type reaches all of them.
/// </summary>
public class PropertyViewFunctiionMap
{
    public PropertyView view;
    public Action action;
    public Type type;
    public string attributeName;

    /// <summary>
    /// The label and callback go to the view at once, so the view is wired as soon as the entry
    /// exists. attributeName is stored uppercased while the view gets the string as passed; the
    /// labels used in SetupFunctionsLink are already uppercase, so both match there.
    /// </summary>
    public PropertyViewFunctiionMap(string attributeName, Action action, Type type, PropertyView view)
    {
        this.action = action;
        this.type = type;
        this.view = view;
        this.attributeName = attributeName.ToUpper();
        view.SetValue(attributeName, action);
    }
}

public class CardView : MonoBehaviour
{
    public Player cardOwnerPlayer;
    /// <summary>
    /// _data is serialized so Awake can read the property objects assigned in the Inspector:
    /// SetupFunctionsLink calls GetType on each of them before SetData has run, so each must be
    /// non-null at that point.
    /// </summary>
    [SerializeField]
    private CardDataWithProperty _data;
    /// <summary>
    /// The active state of this object backs IsCardDataVisible; it is toggled only at the midpoint
    /// of the flip coroutine.
    /// </summary>
    public GameObject dataLayoutGameObject;
    /// <summary>
    /// SetupFunctionsLink indexes slots 0 to 9, so at least ten views are needed, and
    /// ShowDataIenumerator reads a Button from every one of them.
    /// </summary>
    public PropertyView[] propertyViews;
    public Text cardNameText, cardTypeText;
    public Transform positionPoint;
    public Image playerImage, teamFlagImage;
    /// <summary>
    /// Scale and position curves for the zoom; zooming out samples them from 1 back down to 0.
    /// </summary>
    public AnimationCurve showCardInZoomModedPositionAnimationCurve, showCardInZoomModedScaleAnimationCurve;
    public HighLightColor cardHighlightImage;
    public ImagePosition imagePosition;
    public Text selectedAttributeText;
    public Color winningColorForBorder, winningColorForShadow, loosingColorForBorder, loosingColorForShadow;
    int colorVariationCounter = 0;

    /// <summary>
    /// Snapshot of the map's keys, taken at the end of SetupFunctionsLink; Reset walks this list.
    /// </summary>
    public List<Type> keys;
    /// <summary>
    /// Keyed by each stat object's runtime type, so two stats sharing one class would make Add
    /// throw ArgumentException, and a lookup with a type not added in Awake throws
    /// KeyNotFoundException.
    /// </summary>
    public Dictionary<Type, PropertyViewFunctiionMap> propertyViewAttributeMapper;
    public int uniqueId;
    /// <summary>
    /// Static, so subscribers hear presses from every CardView; this generic event is raised before
    /// the stat-specific one.
    /// </summary>
    public delegate void OnPropertyClickd(Player cardOwner, CardDataWithProperty data, CardView view);
    public static event OnPropertyClickd onPropertyClickd;

    public delegate void OnCardClickd(Player cardOwner, CardDataWithProperty data, CardView view);
    /// <summary>
    /// Raised by OnCardBacksideTap, which the zoom-in coroutine also calls when it finishes.
    /// </summary>
    public static event OnCardClickd onCardClickd;

    public delegate void OnMatchsPropertyClicked(MatchsProperty property, CardDataWithProperty data);
    public static event OnMatchsPropertyClicked onMatchsPropertyClicked;

    public delegate void OnInningPropertyClicked(InningsProperty property, CardDataWithProperty data);
    public static event OnInningPropertyClicked onInningPropertyClicked;

    public delegate void OnRunPropertyClicked(RunsProperty property, CardDataWithProperty data);
    public static event OnRunPropertyClicked onRunPropertyClicked;

    public delegate void OnAveragePropertyClicked(AverageProperty property, CardDataWithProperty data);
    public static event OnAveragePropertyClicked onAveragePropertyClicked;

    public delegate void OnStrikeRatePropertyClicked(StrikeRateProperty property, CardDataWithProperty data);
    public static event OnStrikeRatePropertyClicked onStrikeRatePropertyClicked;

    public delegate void OnHighScorePropertyClicked(HighScoreProperty property, CardDataWithProperty data);
    public static event OnHighScorePropertyClicked onHighScorePropertyClicked;

    public delegate void OnWicketsPropertyClicked(WicketsProperty property, CardDataWithProperty data);
    public static event OnWicketsPropertyClicked onWicketsPropertyClicked;

    public delegate void OnTotal100sPropertyClicked(Total100sProperty property, CardDataWithProperty data);
    public static event OnTotal100sPropertyClicked onTotal100sPropertyClicked;

    public delegate void OnTotal50sPropertyClicked(Total50sProperty property, CardDataWithProperty data);
    public static event OnTotal50sPropertyClicked onTotal50sPropertyClicked;

    public delegate void OnBestBowlingPropertyClicked(BestBowlingProperty property, CardDataWithProperty data);
    public static event OnBestBowlingPropertyClicked onBestBowlingPropertyClicked;

    public delegate void OnBowlingAveragePropertyClicked(BowlingAverageProperty property, CardDataWithProperty data);
    public static event OnBowlingAveragePropertyClicked onBowlingAveragePropertyClicked;

    public delegate void OnEconomyPropertyClicked(EconomyProperty property, CardDataWithProperty data);
    public static event OnEconomyPropertyClicked onEconomyPropertyClicked;

    /// <summary>
    /// Loaded by SetData; ChangeSprite reads its mainSprite when the front is shown.
    /// </summary>
    private ThemeData themeData;

    /// <summary>
    /// Each Rais method checks for subscribers before invoking, because invoking an event with no
    /// handlers would throw NullReferenceException.
    /// </summary>
    private void RaisOnMatchsPropertyClicked(MatchsProperty property, CardDataWithProperty data)
    {
        if (onMatchsPropertyClicked != null)
        {
            onMatchsPropertyClicked(property, data);
        }
    }

    private void RaisOnInningPropertyClicked(InningsProperty property, CardDataWithProperty data)
    {
        if (onInningPropertyClicked != null)
        {
            onInningPropertyClicked(property, data);
        }
    }

    private void RaisOnRunPropertyClicked(RunsProperty property, CardDataWithProperty data)
    {
        if (onRunPropertyClicked != null)
        {
            onRunPropertyClicked(property, data);
        }
    }

    private void RaisOnAveragePropertyClicked(AverageProperty property, CardDataWithProperty data)
    {
        if (onAveragePropertyClicked != null)
        {
            onAveragePropertyClicked(property, data);
        }
    }

    private void RaisOnStrikeRatePropertyClickedd(StrikeRateProperty property, CardDataWithProperty data)
    {
        if (onStrikeRatePropertyClicked != null)
        {
            onStrikeRatePropertyClicked(property, data);
        }
    }

    private void RaisOnHighScorePropertyClicked(HighScoreProperty property, CardDataWithProperty data)
    {
        if (onHighScorePropertyClicked != null)
        {
            onHighScorePropertyClicked(property, data);
        }
    }

    private void RaisOnWicketsPropertyClicked(WicketsProperty property, CardDataWithProperty data)
    {
        if (onWicketsPropertyClicked != null)
        {
            onWicketsPropertyClicked(property, data);
        }
    }

    private void RaisOnTotal100sPropertyClicked(Total100sProperty property, CardDataWithProperty data)
    {
        if (onTotal100sPropertyClicked != null)
        {
            onTotal100sPropertyClicked(property, data);
        }
    }

    private void RaisOnTotal50sPropertyClicked(Total50sProperty property, CardDataWithProperty data)
    {
        if (onTotal50sPropertyClicked != null)
        {
            onTotal50sPropertyClicked(property, data);
        }
    }

    private void RaisOnBestBowlingPropertyClicked(BestBowlingProperty property, CardDataWithProperty data)
    {
        if (onBestBowlingPropertyClicked != null)
        {
            onBestBowlingPropertyClicked(property, data);
        }
    }

    private void RaisOnBowlingAveragePropertyClicked(BowlingAverageProperty property, CardDataWithProperty data)
    {
        if (onBowlingAveragePropertyClicked != null)
        {
            onBowlingAveragePropertyClicked(property, data);
        }
    }

    private void RaisOnEconomyPropertyClicked(EconomyProperty property, CardDataWithProperty data)
    {
        if (onEconomyPropertyClicked != null)
        {
            onEconomyPropertyClicked(property, data);
        }
    }

    private void RaisOnCardClickd(Player cardOwner, CardDataWithProperty data, CardView view)
    {
        if (onCardClickd != null)
        {
            onCardClickd(cardOwner, data, view);
        }
    }

    private void RaisOnPropertyClickd(Player cardOwner, CardDataWithProperty data, CardView view)
    {
        if (onPropertyClickd != null)
        {
            onPropertyClickd(cardOwner, data, view);
        }
    }

    /// <summary>
    /// Setting does not change the value at once: it starts the flip coroutine, and the getter
    /// reports the new state only after the flip's midpoint, so a read right after a set still
    /// returns the old state. Each set starts a new flip, even when the value is unchanged.
    /// </summary>
    public bool IsCardDataVisible
    {
        get
        {
            return dataLayoutGameObject.activeSelf;
        }
        set
        {
            // When isCardActive is false the request is dropped and only logged.
            if (isCardActive)
            {
                StartCoroutine(ShowDataIenumerator(ChangeSprite, value, Constants.ROTATE_CARDS, doRotate));
            }
            else
            {
                Debug.LogError("disable");
            }
        }
    }

    public bool IsInteractable
    {
        get
        {
            return GetComponent<Button>().IsInteractable();
        }
        set
        {
            GetComponent<Button>().interactable = value;
        }
    }
    /// <summary>
    /// Read at the moment IsCardDataVisible is set; when false, the flip keeps its timing but
    /// leaves the rotation untouched.
    /// </summary>
    public bool doRotate;
    internal bool isCardActive = true;
    /// <summary>
    /// The map must exist before any SetData call or comparator event, so it is built here. The
    /// back sprite is picked by the game config's match type, while ChangeSprite later picks it by
    /// the card's own match type.
    /// </summary>
    private void Awake()
    {
        isCardActive = true;
        SetupFunctionsLink();
        GetComponent<Image>().sprite = GameManager.instance.cardBackSideSprite[(int)GameManager.instance.gameConfig.matchType];
    }
    /// <summary>
    /// Subscribing on enable and unsubscribing on disable stops the static events from holding
    /// disabled or destroyed cards. Every enabled card reacts to each comparator event, so all of
    /// them show the same stat at once, each with its own value.
    /// </summary>
    void OnEnable()
    {
        CardPropertyComparator.onMatchsPropertyClicked += CardPropertyComparator_onMatchsPropertyClicked;
        CardPropertyComparator.onRunPropertyClicked += CardPropertyComparator_onRunPropertyClicked;
        CardPropertyComparator.onBestBowlingPropertyClicked += CardPropertyComparator_onBestBowlingPropertyClicked;
        CardPropertyComparator.onAveragePropertyClicked += CardPropertyComparator_onAveragePropertyClicked;
        CardPropertyComparator.onBowlingAveragePropertyClicked += CardPropertyComparator_onBowlingAveragePropertyClicked;
        CardPropertyComparator.onEconomyPropertyClicked += CardPropertyComparator_onEconomyPropertyClicked;
        CardPropertyComparator.onHighScorePropertyClicked += CardPropertyComparator_onHighScorePropertyClicked;
        CardPropertyComparator.onInningPropertyClicked += CardPropertyComparator_onInningPropertyClicked;
        CardPropertyComparator.onStrikeRatePropertyClicked += CardPropertyComparator_onStrikeRatePropertyClicked;
        CardPropertyComparator.onTotal100sPropertyClicked += CardPropertyComparator_onTotal100sPropertyClicked;
        CardPropertyComparator.onTotal50sPropertyClicked += CardPropertyComparator_onTotal50sPropertyClicked;
        CardPropertyComparator.onWicketsPropertyClicked += CardPropertyComparator_onWicketsPropertyClicked;
    }
    void OnDisable()
    {
        CardPropertyComparator.onMatchsPropertyClicked -= CardPropertyComparator_onMatchsPropertyClicked;
        CardPropertyComparator.onRunPropertyClicked -= CardPropertyComparator_onRunPropertyClicked;
        CardPropertyComparator.onBestBowlingPropertyClicked -= CardPropertyComparator_onBestBowlingPropertyClicked;
        CardPropertyComparator.onAveragePropertyClicked -= CardPropertyComparator_onAveragePropertyClicked;
        CardPropertyComparator.onBowlingAveragePropertyClicked -= CardPropertyComparator_onBowlingAveragePropertyClicked;
        CardPropertyComparator.onEconomyPropertyClicked -= CardPropertyComparator_onEconomyPropertyClicked;
        CardPropertyComparator.onHighScorePropertyClicked -= CardPropertyComparator_onHighScorePropertyClicked;
        CardPropertyComparator.onInningPropertyClicked -= CardPropertyComparator_onInningPropertyClicked;
        CardPropertyComparator.onStrikeRatePropertyClicked -= CardPropertyComparator_onStrikeRatePropertyClicked;
        CardPropertyComparator.onTotal100sPropertyClicked -= CardPropertyComparator_onTotal100sPropertyClicked;
        CardPropertyComparator.onTotal50sPropertyClicked -= CardPropertyComparator_onTotal50sPropertyClicked;
        CardPropertyComparator.onWicketsPropertyClicked -= CardPropertyComparator_onWicketsPropertyClicked;
    }
 
    /// <summary>
    /// The parameter is ignored and IsCardDataVisible is read instead; the flip calls this right
    /// after dataLayoutGameObject.SetActive(flag), so the two agree. Showing the front needs
    /// themeData from SetData.
    /// </summary>
    private void ChangeSprite(bool IsCardVisible)
    {
        GetComponent<Image>().sprite = IsCardDataVisible ? themeData.mainSprite : GameManager.instance.cardBackSideSprite[(int)_data.matchType];
    }

    /// <summary>
    /// Slot 2 is shared: ODI games map it to batting average (BT.AVG) and every other match type
    /// maps it to strike rate (SR), so only one of those two types becomes a key. The press
    /// handlers and view labels are attached here through the entry constructor.
    /// </summary>
    private void SetupFunctionsLink()
    {
        propertyViewAttributeMapper = new Dictionary<Type, PropertyViewFunctiionMap>();

        propertyViewAttributeMapper.Add(_data.matches.GetType(), new PropertyViewFunctiionMap("MAT", OnMatchPropertyPress, _data.matches.GetType(), propertyViews[0]));
        propertyViewAttributeMapper.Add(_data.runs.GetType(), new PropertyViewFunctiionMap("RUN", OnRunPropertyPress, _data.runs.GetType(), propertyViews[1]));
        propertyViewAttributeMapper.Add(_data.highestScore.GetType(), new PropertyViewFunctiionMap("HS", OnHighestScorePropertyPress, _data.highestScore.GetType(), propertyViews[3]));
        propertyViewAttributeMapper.Add(_data.total100s.GetType(), new PropertyViewFunctiionMap("100'S", On100sPropertyPress, _data.total100s.GetType(), propertyViews[4]));
        propertyViewAttributeMapper.Add(_data.total50s.GetType(), new PropertyViewFunctiionMap("50'S", On50sPropertyPress, _data.total50s.GetType(), propertyViews[5]));
        propertyViewAttributeMapper.Add(_data.wickets.GetType(), new PropertyViewFunctiionMap("WKTS", OnWicketPropertyPress, _data.wickets.GetType(), propertyViews[6]));
        propertyViewAttributeMapper.Add(_data.bestBowling.GetType(), new PropertyViewFunctiionMap("BB", OnBestBowlingPropertyPress, _data.bestBowling.GetType(), propertyViews[7]));
        propertyViewAttributeMapper.Add(_data.bowlingAverage.GetType(), new PropertyViewFunctiionMap("B.AVG", OnBowlingAvgPropertyPress, _data.bowlingAverage.GetType(), propertyViews[8]));
        propertyViewAttributeMapper.Add(_data.economy.GetType(), new PropertyViewFunctiionMap("ECO", OnEconomyPropertyPress, _data.economy.GetType(), propertyViews[9]));

        // Decided from the global game config, not from _data, so the matchType branch in SetData
        // must agree with it or its lookup throws.
        if (GameManager.instance.gameConfig.matchType == MatchType.ODI)
        {
            propertyViewAttributeMapper.Add(_data.battingAverage.GetType(), new PropertyViewFunctiionMap("BT.AVG", OnAveragePropertyPress, _data.battingAverage.GetType(), propertyViews[2]));
        }
        else
        {
            propertyViewAttributeMapper.Add(_data.strikeRrate.GetType(), new PropertyViewFunctiionMap("SR", OnStrikeRatePropertyPress, _data.strikeRrate.GetType(), propertyViews[2]));
        }

        keys = propertyViewAttributeMapper.Keys.ToList();
    }

    Color SetHighlightColor(int counter)
    {
        Color highlightColor = Color.yellow;

        return highlightColor;
    }

    /// <summary>
    /// Replaces _data but keeps the map built in Awake. Entries are found by the new stats' runtime
    /// types, so the new data must use the same property classes that were present when the map was
    /// built.
    /// </summary>
    public void SetData(int uniqueId, CardDataWithProperty data, Player cardOwnerPlayer)
    {
        _data = data;
        // The theme is chosen by card type, with an IPL flag, for the Big10AttributeCard graphic.
        themeData = GameManager.instance.cardColorThemeProperty[(int)_data.cardType].GetProperty(_data.matchType == MatchType.IPL, CardGraphicType.Big10AttributeCard);
        this.cardOwnerPlayer = cardOwnerPlayer;
        cardNameText.text = _data.Name.ToUpper();
        cardTypeText.text = _data.cardType.ToString().ToUpper();
        playerImage.sprite = _data.playerImage;
        propertyViewAttributeMapper[data.matches.GetType()].view.SetValue(data.matches.value.ToString());
        propertyViewAttributeMapper[data.runs.GetType()].view.SetValue(data.runs.value.ToString());
        propertyViewAttributeMapper[data.highestScore.GetType()].view.SetValue(data.highestScore.value.ToString());
        propertyViewAttributeMapper[data.total100s.GetType()].view.SetValue(data.total100s.value.ToString());
        propertyViewAttributeMapper[data.total50s.GetType()].view.SetValue(data.total50s.value.ToString());
        propertyViewAttributeMapper[data.wickets.GetType()].view.SetValue(data.wickets.value.ToString());
        propertyViewAttributeMapper[data.bestBowling.GetType()].view.SetValue(data.bestBowling.value.ToString());
        propertyViewAttributeMapper[data.economy.GetType()].view.SetValue(data.economy.value.ToString());
        propertyViewAttributeMapper[data.bowlingAverage.GetType()].view.SetValue(data.bowlingAverage.value.ToString());
        teamFlagImage.sprite = data.teamImage;
        imagePosition.Set(data.matchType);

        // Branches on the card's own matchType; only the slot-2 key chosen in SetupFunctionsLink
        // exists, so the two match types must agree.
        if (data.matchType == MatchType.ODI)
        {
            propertyViewAttributeMapper[data.battingAverage.GetType()].view.SetValue(data.battingAverage.value.ToString());
        }
        else
        {
            propertyViewAttributeMapper[data.strikeRrate.GetType()].view.SetValue(data.strikeRrate.value.ToString());
        }
    }

    /// <summary>
    /// Each comparator handler below forwards only the runtime type of the chosen stat and ignores
    /// the data argument, so each card labels that stat with its own value.
    /// </summary>
    public void CardPropertyComparator_onRunPropertyClicked(RunsProperty property, CardDataWithProperty data)
    {
        HighlightAttributes(property.GetType());
    }

    public void CardPropertyComparator_onMatchsPropertyClicked(MatchsProperty property, CardDataWithProperty data)
    {
        HighlightAttributes(property.GetType());
    }

    public void CardPropertyComparator_onWicketsPropertyClicked(WicketsProperty property, CardDataWithProperty data)
    {
        HighlightAttributes(property.GetType());
    }

    public void CardPropertyComparator_onTotal50sPropertyClicked(Total50sProperty property, CardDataWithProperty data)
    {
        HighlightAttributes(property.GetType());
    }

    public void CardPropertyComparator_onTotal100sPropertyClicked(Total100sProperty property, CardDataWithProperty data)
    {
        HighlightAttributes(property.GetType());
    }

    public void CardPropertyComparator_onStrikeRatePropertyClicked(StrikeRateProperty property, CardDataWithProperty data)
    {
        HighlightAttributes(property.GetType());
    }

    public void CardPropertyComparator_onInningPropertyClicked(InningsProperty property, CardDataWithProperty data)
    {
        HighlightAttributes(property.GetType());
    }

    public void CardPropertyComparator_onHighScorePropertyClicked(HighScoreProperty property, CardDataWithProperty data)
    {
        HighlightAttributes(property.GetType());
    }

    public void CardPropertyComparator_onEconomyPropertyClicked(EconomyProperty property, CardDataWithProperty data)
    {
        HighlightAttributes(property.GetType());
    }

    public void CardPropertyComparator_onBowlingAveragePropertyClicked(BowlingAverageProperty property, CardDataWithProperty data)
    {
        HighlightAttributes(property.GetType());
    }

    public void CardPropertyComparator_onAveragePropertyClicked(AverageProperty property, CardDataWithProperty data)
    {
        HighlightAttributes(property.GetType());
    }

    public void CardPropertyComparator_onBestBowlingPropertyClicked(BestBowlingProperty property, CardDataWithProperty data)
    {
        HighlightAttributes(property.GetType());
    }

    /// <summary>
    /// Builds the label from the map entry. For the runs entry with its view's value text showing
    /// 1200, the label reads RUN 1200. The type must be a key added in SetupFunctionsLink, or the
    /// indexer throws KeyNotFoundException.
    /// </summary>
    void HighlightAttributes(Type property)
    {
        SetAttributeText(propertyViewAttributeMapper[property].attributeName + " " + propertyViewAttributeMapper[property].view.value.text);
    }

    /// <summary>
    /// Flips the card in two halves: y rotation goes from 0 to 90, the data layout and sprite are
    /// swapped while the card is edge-on, then rotation goes from -90 back to 0, so the swap
    /// happens while the face cannot be seen. rate is 2/totalTime, so each half lasts about
    /// totalTime/2; with totalTime 0.5, rate is 4 and each half takes about 0.25 s, plus a few
    /// extra frames.
    /// </summary>
    IEnumerator ShowDataIenumerator(Action<bool> action, bool flag, float totalTime, bool doRotate)
    {
        RectTransform rectTransform = GetComponent<RectTransform>();
        float time = 0;
        Vector3 rotation = Vector3.zero;
        float rate = 2.0f / totalTime;
        // Mathf.Lerp clamps its t, so the last step past 1 still stops at 90.
        while (time <= 1.0f)
        {
            time += Time.deltaTime * rate;
            rotation.y = Mathf.Lerp(0, 90, time);

            if (doRotate)
            {
                rectTransform.localEulerAngles = rotation;
            }

            yield return 0;
        }
        rotation.y = 90;

        if (doRotate)
        {
            rectTransform.localEulerAngles = rotation;
        }

        yield return 0;

        // The midpoint: toggling here updates IsCardDataVisible before the callback reads it.
        dataLayoutGameObject.SetActive(flag);
        if (action != null)
        {
            action(flag);
        }

        // Jumping to -90 keeps the card edge-on, and the second half then continues turning the
        // same way instead of reversing.
        rotation.y = -90;

        if (doRotate)
        {
            rectTransform.localEulerAngles = rotation;
        }

        yield return 0;

        time = 0;
        while (time <= 1.0f)
        {
            time += Time.deltaTime * rate;
            rotation.y = Mathf.Lerp(-90, 0, time);

            if (doRotate)
            {
                rectTransform.localEulerAngles = rotation;
            }

            yield return 0;
        }
        rotation.y = 0;
        if (doRotate)
        {
            rectTransform.localEulerAngles = rotation;
        }
        // After every flip, whichever way it went, the stat buttons are enabled only on the local
        // player's turn.
        bool isButtonInteractionActive = GameManager.instance.IsYourTurn();
        for (int i = 0; i < propertyViews.Length; i++)
        {
            propertyViews[i].gameObject.GetComponent<Button>().interactable = isButtonInteractionActive;
        }
    }

    /// <summary>
    /// Moves and scales the card between positionPoint and the parent's position captured at the
    /// start. With setZoomActive false the curves are sampled from 1 down to 0, which plays the
    /// zoom in reverse. Interaction is blocked throughout and restored only on the local player's
    /// turn.
    /// </summary>
    public IEnumerator ShowCardInZoomModedEnumerator(bool setZoomActive, float totalTime)
    {
        GetComponent<CanvasGroup>().interactable = false;
        float time = 0;
        float rate = 1.0f / totalTime;
        Vector3 canvasMidPoint = transform.parent.position;
        SoundManager.Instance.PlayZoomSound(1);
        while (time <= 1.0f)
        {
            float lerpValue = setZoomActive ? time : 1 - time;

            transform.localScale = Vector3.one * showCardInZoomModedScaleAnimationCurve.Evaluate(lerpValue);
            transform.position = Utility.LerpWithoutClamp(positionPoint.position, canvasMidPoint, showCardInZoomModedPositionAnimationCurve.Evaluate(lerpValue));
            yield return 0;
            // time advances after the yield, so the first frame samples the curves at exactly 0,
            // or 1 when zooming out.
            time += Time.deltaTime * rate;
        }
        // Snaps to the end state; position uses a plain lerp at 0 or 1, so it lands exactly on
        // positionPoint or on the captured midpoint.
        transform.localScale = Vector3.one * showCardInZoomModedScaleAnimationCurve.Evaluate(setZoomActive ? 1 : 0);
        transform.position = Vector3.Lerp(positionPoint.position, canvasMidPoint, setZoomActive ? 1 : 0);
        yield return 0;

        // Finishing a zoom-in counts as a tap on the card's back, so onCardClickd fires here.
        if (setZoomActive)
        {
            OnCardBacksideTap();
        }

        if (GameManager.instance.IsYourTurn())
        {
            GetComponent<CanvasGroup>().interactable = true;
        }
    }


    /// <summary>
    /// Each press handler below plays the impact sound, raises the generic onPropertyClickd, and
    /// then raises the stat-specific event with the matching field of _data. These are the
    /// callbacks handed to the views in SetupFunctionsLink.
    /// </summary>
    public void OnMatchPropertyPress()
    {
        Debug.Log("property clicked");
        SoundManager.Instance.PlayImpactSound();
        RaisOnPropertyClickd(cardOwnerPlayer, _data, this);
        RaisOnMatchsPropertyClicked(_data.matches, _data);
    }

    public void OnHighestScorePropertyPress()
    {
        Debug.Log("property clicked");
        SoundManager.Instance.PlayImpactSound();
        RaisOnPropertyClickd(cardOwnerPlayer, _data, this);
        RaisOnHighScorePropertyClicked(_data.highestScore, _data);
    }

    public void OnRunPropertyPress()
    {
        Debug.Log("property clicked");
        SoundManager.Instance.PlayImpactSound();
        RaisOnPropertyClickd(cardOwnerPlayer, _data, this);
        RaisOnRunPropertyClicked(_data.runs, _data);
    }

    /// <summary>
    /// Wired only in ODI games; otherwise slot 2 uses OnStrikeRatePropertyPress.
    /// </summary>
    public void OnAveragePropertyPress()
    {
        Debug.Log("property clicked");
        SoundManager.Instance.PlayImpactSound();
        RaisOnPropertyClickd(cardOwnerPlayer, _data, this);
        RaisOnAveragePropertyClicked(_data.battingAverage, _data);
    }

    public void OnStrikeRatePropertyPress()
    {
        Debug.Log("property clicked");
        SoundManager.Instance.PlayImpactSound();
        RaisOnPropertyClickd(cardOwnerPlayer, _data, this);
        RaisOnStrikeRatePropertyClickedd(_data.strikeRrate, _data);
    }

    public void OnWicketPropertyPress()
    {
        Debug.Log("property clicked");
        SoundManager.Instance.PlayImpactSound();
        RaisOnPropertyClickd(cardOwnerPlayer, _data, this);
        RaisOnWicketsPropertyClicked(_data.wickets, _data);
    }

    public void On100sPropertyPress()
    {
        Debug.Log("property clicked");
        SoundManager.Instance.PlayImpactSound();
        RaisOnPropertyClickd(cardOwnerPlayer, _data, this);
        RaisOnTotal100sPropertyClicked(_data.total100s, _data);
    }

    public void On50sPropertyPress()
    {
        Debug.Log("property clicked");
        SoundManager.Instance.PlayImpactSound();
        RaisOnPropertyClickd(cardOwnerPlayer, _data, this);
        RaisOnTotal50sPropertyClicked(_data.total50s, _data);
    }

    public void OnBestBowlingPropertyPress()
    {
        Debug.Log("property clicked");
        SoundManager.Instance.PlayImpactSound();
        RaisOnPropertyClickd(cardOwnerPlayer, _data, this);
        RaisOnBestBowlingPropertyClicked(_data.bestBowling, _data);
    }

    public void OnBowlingAvgPropertyPress()
    {
        Debug.Log("property clicked");
        SoundManager.Instance.PlayImpactSound();
        RaisOnPropertyClickd(cardOwnerPlayer, _data, this);
        RaisOnBowlingAveragePropertyClicked(_data.bowlingAverage, _data);
    }

    public void OnEconomyPropertyPress()
    {
        Debug.Log("property clicked");
        SoundManager.Instance.PlayImpactSound();
        RaisOnPropertyClickd(cardOwnerPlayer, _data, this);
        RaisOnEconomyPropertyClicked(_data.economy, _data);
    }

    public void OnCardBacksideTap()
    {
        SoundManager.Instance.PlayPageTurnSound();
        RaisOnCardClickd(cardOwnerPlayer, _data, this);
    }

    /// <summary>
    /// Clears doRotate first, so the flip back to the card's back keeps its timing but does not
    /// rotate; the flip starts only if isCardActive. It then hides the card highlight and disables
    /// the Image and HighLightColor on every mapped stat view, which needs the keys built in Awake.
    /// Unity's editor also sends a message named Reset to a MonoBehaviour when the component is
    /// reset in the Inspector.
    /// </summary>
    public void Reset()
    {
        doRotate = false;
        IsCardDataVisible = false;
        HighlightCard(false, Color.white, Color.white);
        foreach (Type key in keys)
        {
            propertyViewAttributeMapper[key].view.GetComponent<Image>().enabled = false;
            propertyViewAttributeMapper[key].view.GetComponent<HighLightColor>().enabled = false;
        }
    }

    /// <summary>
    /// Colours are set before activation, so the highlight appears with the new colours; Reset
    /// passes white with active false.
    /// </summary>
    public void HighlightCard(bool active, Color borderColor, Color shadowColor)
    {
        cardHighlightImage.color1 = borderColor;
        cardHighlightImage.ShadowColor1 = shadowColor;
        cardHighlightImage.gameObject.SetActive(active);
    }

    /// <summary>
    /// The parent must be active to be seen while it scales up from 0; the hide animation
    /// deactivates it again at its end.
    /// </summary>
    public void SetAttributeText(string text)
    {
        selectedAttributeText.transform.parent.gameObject.SetActive(true);
        selectedAttributeText.text = text;
        StartCoroutine(setAttributeTextIEnumerator(true));
    }

    public void HideAttributeText()
    {
        StartCoroutine(setAttributeTextIEnumerator(false));
    }

    /// <summary>
    /// Scales the label's parent along x between 0 and 1 over about 0.2 s (rate 5); for values from
    /// 0 to 1, Mathf.LerpAngle gives the same result as Lerp. The final snap sets an exact scale of
    /// 1 or 0, and the parent stays active only when showing.
    /// </summary>
    IEnumerator setAttributeTextIEnumerator(bool isShow)
    {
        float time = 0;
        float rate = 5f;

        Transform target = selectedAttributeText.transform.parent;
        while (time <= 1.0f)
        {
            float lerpValue = isShow ? time : 1 - time;
            target.localScale = new Vector3(Mathf.LerpAngle(0, 1, lerpValue), 1, 1);
            yield return 0;
            time += Time.deltaTime * rate;
        }
        yield return 0;
        target.localScale = new Vector3(isShow ? 1 : 0, 1, 1);
        selectedAttributeText.transform.parent.gameObject.SetActive(isShow);
    }
}

/*
 * Shows the player's deck cards in a recycling horizontal scroll list, filtered by the current
 * filter value and narrowed by a name search box. Enabling the view subscribes to database,
 * button, search and filter events and starts a query. Filter changes made after the filter window
 * closes reach UpdateCards, which feeds the single FilterQuery coroutine. That coroutine asks
 * CardDatabase to build the filtered list, stores it in cards and refills the scroll view. It also
 * shows an empty-state message, with a button that leads to the all-cards screen.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PlayerAllCardDeckView : Mediator
{
    /// <summary>
    /// Latest query result; the search box narrows it into filteredCards without replacing it.
    /// </summary>
    public List<CricketPlayer> cards = new List<CricketPlayer>();
    public Text messageText;
    public HelpManager helpManager;
    public CardFilterSelection filter;
    public bool isFilterOnDisplay;
    public CoinAndCardBudgetCount coinAndCardBudgetCount;
    /// <summary>
    /// Last filter requested; FilterQuery reads it at the start and again at the end to detect a
    /// newer request.
    /// </summary>
    private FilterValue previousValue;
    /// <summary>
    /// True for the whole of FilterQuery, so only one query runs at a time and the search box falls
    /// back to the full list meanwhile.
    /// </summary>
    public bool isCoroutineRunning;
    public GameObject loadingPanel;
    [SerializeField] internal List<CricketPlayer> filteredCards;
    public Button onEmptyDeckBtn;
    public InputField inputField;
    public LoopHorizontalScrollRect scrollRect;
    public AllCardsMediator allCardsMediator;

    private void Awake()
    {
        // Created here because Awake runs before OnEnable, whose first query needs a filter value.
        previousValue = new FilterValue(true);
    }
    void OnEnable()
    {
        // Each subscription here is undone in OnDisable, so re-enabling the view does not stack
        // handlers.
        CardDatabase.onGameDataUpdate += CardDatabase_onGameDataUpdate;
        onEmptyDeckBtn.onClick.AddListener(OnEmptyDeckBtnClick);
        inputField.onValueChanged.AddListener(OnInputOkButtonPress);
        filter.onValueChangeAfterWindowClose += filter_onValueChangeAfterWindowClose;
        coinAndCardBudgetCount.Refresh();
        helpManager.CheckHelp(0.5f, false);
        // Re-runs the last filter every time the view is enabled, so the list is rebuilt on each
        // show.
        UpdateCards(previousValue);
    }

    void OnDisable()
    {
        // RemoveAllListeners clears every listener on these UnityEvents, not only the ones added
        // in OnEnable.
        inputField.onValueChanged.RemoveAllListeners();
        CardDatabase.onGameDataUpdate -= CardDatabase_onGameDataUpdate;
        onEmptyDeckBtn.onClick.RemoveAllListeners();
        filter.onValueChangeAfterWindowClose -= filter_onValueChangeAfterWindowClose;
    }

    public void Update()
    {
        // Escape is ignored while the filter's own coroutine is running.
        if (Input.GetKeyDown(KeyCode.Escape) && !filter.isCoroutineRunning)
        {
            if (GameManager.instance.isFilterMenuOn)
            {
                CardFilterSelection.instance.Show();
            }
            else
            {
                Debug.Log("Yeeee Its all card screen :)");
                // Going home is skipped while the iapMediator screen is active and enabled.
                if (!UIManager.instance.iapMediator.isActiveAndEnabled)
                    UIManager.instance.ChangeScreen(this, UIManager.instance.homeMediator, 0f, null);
            }
        }
    }

    void filter_onValueChangeAfterWindowClose(FilterValue value)
    {
        // The same value as the last query means there is nothing to refresh.
        if (previousValue != value)
        {
            UpdateCards(value);
        }
    }
    void UpdateCards(FilterValue value)
    {
        // Stored before the running check: if a query is in progress, its end-of-run comparison
        // sees this value and starts another query.
        previousValue = value;
        if (!isCoroutineRunning)
            StartCoroutine(FilterQuery());
        else
        {
            Debug.LogError("Why coroutine still running.");
        }
    }

    void LoadingDisplay(bool isActive)
    {
        loadingPanel.SetActive(isActive);
    }
    IEnumerator FilterQuery()
    {
        isCoroutineRunning = true;
        LoadingDisplay(true);
        // Snapshot of the value this run queries, compared against previousValue when the run
        // ends.
        FilterValue queriedValue = previousValue;
        yield return StartCoroutine(CardDatabase.instance.filterListForMyDeckCardsListEnumerator(previousValue));
        // Both fields point at the list the database exposes once the enumerator finishes.
        filteredCards = cards = CardDatabase.instance.FilterListForMyDeckCards;

        scrollRect.totalCount = cards.Count;
        scrollRect.RefillCells(0);

        messageText.gameObject.SetActive(false);
        onEmptyDeckBtn.enabled = false;
        // Message and button start hidden and are shown only for an empty result or an empty deck
        // in the current mode.
        if (previousValue.ipl)
        {
            if (cards.Count <= 0)
            {
                messageText.gameObject.SetActive(true);
                onEmptyDeckBtn.enabled = true;
                messageText.text = "YOUR IPL CARDS DOES NOT MATCH WITH FILTER CRITERIA";
            }
            // Checked after the no-match case, so the empty-deck text overwrites it; an empty IPL
            // deck also gives zero matches and ends up showing the add-cards text.
            if (CardDatabase.instance.MyDeckCardsForIPL.Count <= 0)
            {
                messageText.gameObject.SetActive(true);
                onEmptyDeckBtn.enabled = true;
                messageText.text = "YOUR IPL DECK IS EMPTY. \n PLEASE ADD CARDS IN IPL DECK ";
            }
        }
        else
        {
            if (cards.Count <= 0)
            {
                messageText.gameObject.SetActive(true);
                onEmptyDeckBtn.enabled = true;
                messageText.text = "YOUR ODI CARDS DOES NOT MATCH WITH FILTER CRITERIA";
            }
            if (CardDatabase.instance.MyDeckCardsForODI.Count <= 0)
            {
                messageText.gameObject.SetActive(true);
                onEmptyDeckBtn.enabled = true;
                messageText.text = "YOUR ODI DECK IS EMPTY. \n PLEASE ADD CARDS IN ODI DECK ";
            }
        }
        // Routes the result through CardsSwipe, the same entry point the search box uses.
        CardsSwipe(cards);
        LoadingDisplay(false);
        isCoroutineRunning = false;
        // A filter chosen while this query ran is queried now.
        if (previousValue != queriedValue)
            StartCoroutine(FilterQuery());
    }

    /// <summary>
    /// Sets the list the scroll view draws and resets the view to its first cell; used for both
    /// query results and search matches.
    /// </summary>
    void CardsSwipe(List<CricketPlayer> cards)
    {
        filteredCards = cards;
        scrollRect.totalCount = filteredCards.Count;
        scrollRect.RefillCells(0);
    }

    void CardDatabase_onGameDataUpdate(GameData gameData)
    {
        coinAndCardBudgetCount.Refresh();
    }
    public void ShowHelp()
    {
        SoundManager.Instance.PlayButtonTapSound();
        helpManager.CheckHelp(0f, true);
    }

    public void OnEmptyDeckBtnClick()
    {
        // Prepares the all-cards screen for the current mode when the filtered list or that mode's
        // deck is empty; the screen change below happens in every case.
        if (previousValue.ipl)
        {
            if (cards.Count <= 0)
            {

                allCardsMediator.SetUpForIPL();
            }
            if (CardDatabase.instance.MyDeckCardsForIPL.Count <= 0)
            {

                allCardsMediator.SetUpForIPL();
            }

        }
        else
        {
            if (cards.Count <= 0)
            {

                allCardsMediator.SetUpForODI();
            }
            if (CardDatabase.instance.MyDeckCardsForODI.Count <= 0)
            {

                allCardsMediator.SetUpForODI();
            }
        }

        // Passes the home mediator as the last argument.
        UIManager.instance.ChangeScreen(this, UIManager.instance.allCardsMediator, 0f, UIManager.instance.homeMediator);
    }

    public void OnInputOkButtonPress(string inputData)
    {
        // Search runs only on non-empty text, a loaded list and no query in flight; otherwise the
        // full query result is shown again.
        if (!inputData.Equals(string.Empty) && cards != null && !isCoroutineRunning)
        {
            if (cards.Count > 0)
            {
                // Matches the input field's text, ignoring case, against each card's name; with no
                // match the current list stays on screen.
                var filteredList = cards.Where(c => Utility.Contains(c.name, inputField.text,
                System.StringComparison.OrdinalIgnoreCase)).ToList();

                if (filteredList.Count > 0)
                {
                    CardsSwipe(filteredList);
                }
            }

        }
        else
        {
            CardsSwipe(cards);
        }
    }
}

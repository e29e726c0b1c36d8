/*
 * Runs the all-cards screen. While it is enabled it listens to card database, card, view and
 * filter events, and runs a filter query as a coroutine against CardDatabase. The result of that
 * query goes to a looping horizontal scroll rect. previousValue holds the filter the next query
 * will use, and isCoroutineRunning stops a second query from starting while one is active; a query
 * that ends with a newer previousValue starts itself again. Long presses add a card to the deck or
 * take it out, and each press updates CardDatabase, the side deck in allCardsView and the card's
 * deck sign together. Typed text narrows the shown list by name without running a new query.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System.Collections.Generic;
using System.Collections;
using System;
using LoggerDLL;

public class AllCardsMediator : Mediator
{
    public HelpManager helpManager;

    public CardFilterSelection filter;
    public AllCardsView allCardsView;
    public CoinAndCardBudgetCount coinAndCardBudgetCount;
    /// <summary>
    /// Result of the last finished query; the name search picks from this list and never replaces
    /// it.
    /// </summary>
    [SerializeField]
    internal List<CricketPlayer> cards;
    /// <summary>
    /// The list last handed to the scroll rect by CardsSwipe; it is either cards itself or a
    /// name-matched subset of it.
    /// </summary>
    [SerializeField]
    internal List<CricketPlayer> filteredCards;

    public GameObject loadingPanel;
    /// <summary>
    /// True from the start to the end of FilterQuery; while it is set, UpdateCards starts no query
    /// and the name search is ignored.
    /// </summary>
    public bool isCoroutineRunning;
    /// <summary>
    /// When true, the next FilterQuery rebuilds the side deck in allCardsView and then clears the
    /// flag; OnEnable and OnMatchTypeToggleChange set it.
    /// </summary>
    public bool isForceToUpdateSideDeck;

    public LoopHorizontalScrollRect scrollRect;
    public InputField inputField;

    public RectTransform parent;
    public RectTransform elementParent;

    public Scrollbar cardScroll;
    public CardFilterSelection cardFilterSelection;
    public FilterValue filterValue = new FilterValue(true);

    /// <summary>
    /// Filter read by FilterQuery when it starts; written by UpdateCards, SetUpForIPL and
    /// SetUpForODI.
    /// </summary>
    internal FilterValue previousValue = new FilterValue(true);

    private void OnEnable()
    {
        // OnDisable removed every listener and the listener is added only after this line, so
        // clearing the text does not run the search handler.
        inputField.text = string.Empty;
        CardDatabase.onCardDatabaseUpdated += CardDatabase_onCardsUpdated;
        TenPropertyCard.onLongPressedToCard += TenPropertyCard_onLongPressedToCard;

        inputField.onValueChanged.AddListener(OnInputOkButtonPress);

        AllCardsView.onUserInputChange += MyDeckView_onUserInputChange;
        AllCardsView.onRefreshClicked += MyDeckView_onRefreshClicked;
        AllCardsView.onLoadingDone += MyDeckView_onLoadingDone;

        DeckItemView.onTapToCard += DeckItemView_onTapToCard;
        filter.onValueChange += OnFilterValueChange;
        filter.onValueChangeAfterWindowClose += filter_onValueChangeAfterWindowClose;


        coinAndCardBudgetCount.Refresh();

        helpManager.CheckHelp(0.5f,false);

        // Makes the first query after enabling also rebuild the side deck from the current deck
        // list.
        isForceToUpdateSideDeck = true;
        UpdateCards(previousValue);
    }

    private void OnDisable()
    {
        // RemoveAllListeners drops every listener on onValueChanged, including any that other code
        // added.
        inputField.onValueChanged.RemoveAllListeners();
        CardDatabase.onCardDatabaseUpdated -= CardDatabase_onCardsUpdated;
        TenPropertyCard.onLongPressedToCard -= TenPropertyCard_onLongPressedToCard;

        AllCardsView.onUserInputChange -= MyDeckView_onUserInputChange;
        AllCardsView.onRefreshClicked -= MyDeckView_onRefreshClicked;
        AllCardsView.onLoadingDone -= MyDeckView_onLoadingDone;

        DeckItemView.onTapToCard -= DeckItemView_onTapToCard;
        filter.onValueChange -= OnFilterValueChange;
        filter.onValueChangeAfterWindowClose -= filter_onValueChangeAfterWindowClose;

        // Deck changes made by long presses and taps are saved each time the screen is disabled.
        CardDatabase.instance.SaveGameDeckChanges();
    }

    public void Update()
    {
        // Escape does nothing while the filter's own coroutine runs; when the filter menu is on,
        // the key goes to the filter selection instead of leaving the screen, and it returns home
        // only if the IAP screen is not active.
        if (Input.GetKeyDown(KeyCode.Escape) && (!filter.isCoroutineRunning))
        {
            if (GameManager.instance.isFilterMenuOn)
            {
                CardFilterSelection.instance.Show();
            }
            else
            {
                Debug.Log("Yeeee Its all card screen :)");
                if (!UIManager.instance.iapMediator.isActiveAndEnabled)
                    UIManager.instance.ChangeScreen(this, UIManager.instance.homeMediator); // Handle Back Key
             }
        }
    }

    private void OnDestroy()
    {
        filter = null;
    }

    void filter_onValueChangeAfterWindowClose(FilterValue value)
    {
        // Only a changed filter triggers a query, so closing the filter window without changes
        // causes no reload.
        if (previousValue != value)
        {
            UpdateCards(value);
        }
    }

    /// <summary>
    /// Stores the filter before the coroutine starts, because FilterQuery reads previousValue
    /// rather than taking a parameter. If a query is already running, the new value is stored and
    /// queried when that one ends.
    /// </summary>
    private void UpdateCards(FilterValue value)
    {
        previousValue = value;
        if (!isCoroutineRunning)
        {
            StartCoroutine(FilterQuery());
        }
        else
        {
            // Even in this branch the new value is already in previousValue, and FilterQuery's
            // final check starts another run for it.
            Debug.LogError("Why coroutine still running.");
        }
    }

    private void TenPropertyCard_onLongPressedToCard(CricketPlayer data, GameObject gObject)
    {
        // use to add card to my card
        switch (data.matchType)
        {
            case MatchType.IPL:
                if (!CardDatabase.instance.MyDeckCardsForIPL.Contains(data))
                {
                    CardDatabase.instance.AddCardToMyDeck(data,MatchType.IPL);
                    allCardsView.Add(data);
                    gObject.GetComponent<TenPropertyCard>().DisplaySignForDeckCards(true);
                }
                else
                {
                    CardDatabase.instance.RemoveCardToMyDeck(data, MatchType.IPL);
                    allCardsView.Remove(data);
                    gObject.GetComponent<TenPropertyCard>().DisplaySignForDeckCards(false);
                }
                break;
            default:

                if (!CardDatabase.instance.MyDeckCardsForODI.Contains(data))
                {
                    CardDatabase.instance.AddCardToMyDeck(data, data.matchType);
                    allCardsView.Add(data);
                    gObject.GetComponent<TenPropertyCard>().DisplaySignForDeckCards(true);
                }
                else
                {
                    CardDatabase.instance.RemoveCardToMyDeck(data, data.matchType);
                    allCardsView.Remove(data);
                    gObject.GetComponent<TenPropertyCard>().DisplaySignForDeckCards(false);
                }
                break;
        }

    }

    /// <summary>
    /// Loading-done events are received but need no action here.
    /// </summary>
    private void MyDeckView_onLoadingDone(int deckSize)
    {
    }

    private void CardDatabase_onCardsUpdated(List<CricketPlayer> cards)
    {
        UpdateCards(previousValue);
    }

    private void MyDeckView_onUserInputChange(int deckSize)
    {
        LoggerDLL.Logger.Log("Change" + deckSize);
    }
    private void MyDeckView_onRefreshClicked(int deckSize)
    {
        // Clears only the IPL deck list, whatever mode the view is in.
        CardDatabase.instance.MyDeckCardsForIPL.Clear();
    }

    private void DeckItemView_onTapToCard(CricketPlayer data, GameObject gObject)
    {
        // Both checks run, so a card found in both deck lists gets two remove calls and two view
        // removals.
        if (CardDatabase.instance.MyDeckCardsForIPL.Contains(data))
        {
            CardDatabase.instance.RemoveCardToMyDeck(data, data.matchType);
            allCardsView.Remove(data);
        }
        if (CardDatabase.instance.MyDeckCardsForODI.Contains(data))
        {
            CardDatabase.instance.RemoveCardToMyDeck(data, data.matchType);
            allCardsView.Remove(data);
        }

        // Hides the deck sign on every card under parent with the same uniqueId; every child of
        // parent must carry a TenPropertyCard.
        for (int i = 0, size = parent.childCount; i < size; i++)
        {
            if (parent.GetChild(i).GetComponent<TenPropertyCard>().data.uniqueId.Equals(data.uniqueId))
            {
                parent.GetChild(i).GetComponent<TenPropertyCard>().DisplaySignForDeckCards(false);
            }
        }
    }

    IEnumerator FilterQuery()
    {
        Debug.Log("filtering query");
        isCoroutineRunning = true;
        LoadingDisplay(true);
        // Records which filter this run used, for comparison at the end.
        FilterValue queriedValue = previousValue;

        // Waits for CardDatabase's filtering coroutine to finish before filteredList is read.
        yield return StartCoroutine(CardDatabase.instance.filterListForMyCardsEnumerator(previousValue));

        cards = CardDatabase.instance.filteredList;
        // cards and filteredCards refer to the same list object at this point.
        filteredCards = cards;


        if (isForceToUpdateSideDeck)
        {

            allCardsView.DeleteAll();
            // The side deck source follows allCardsView.isIPLMode, which OnFilterValueChange and
            // the SetUp methods set.
            List<CricketPlayer> list = allCardsView.isIPLMode ? CardDatabase.instance.MyDeckCardsForIPL : CardDatabase.instance.MyDeckCardsForODI;
            yield return StartCoroutine(allCardsView.AddEnumerator(list));

            isForceToUpdateSideDeck = false;
        }


        CardsSwipe(cards);

        LoadingDisplay(false);
        isCoroutineRunning = false;
        // If previousValue changed during this run, for example because a filter window closed
        // while loading, the query runs again with that value; isCoroutineRunning was cleared just
        // above, so the new run can set it.
        if (previousValue != queriedValue)
            StartCoroutine(FilterQuery());

    }

    /// <summary>
    /// Sets fitler data and all cards will filter itself
    /// </summary>
    /// <param name="cards">filtered number of card</param>
    private void CardsSwipe(List<CricketPlayer> cards)
    {
        filteredCards = cards;
        // The scroll rect is sized to the new count and its cells rebuilt.
        scrollRect.totalCount = filteredCards.Count;
        scrollRect.RefillCells();
    }
  
    /// <summary>
    /// Loading react activity
    /// </summary>
    /// <param name="isActive"> bool</param>
    private void LoadingDisplay(bool isActive)
    {
        loadingPanel.SetActive(isActive);
    }

    public void OnMatchTypeToggleChange()
    {
        isForceToUpdateSideDeck = true;
    }

    private void OnFilterValueChange(FilterValue value)
    {
        // Only switches the side deck mode; no query runs until the filter window closes.
        allCardsView.isIPLMode = value.ipl;
    }

    public void ShowHelp()
    {
        Debug.Log("On showhelp 2 clicked :)");
        SoundManager.Instance.PlayButtonTapSound();
        helpManager.CheckHelp(0,true);
    }


    #region EVENTS
    public void OnInputOkButtonPress(string inputData)
    {
        // A search runs only for non-empty text when cards exist and no query is running;
        // otherwise the full result of the last query is shown again.
        if (!inputData.Equals(string.Empty) && cards != null && !isCoroutineRunning)
        {
            if (cards.Count > 0)
            {

                // Case-insensitive substring match on card names, using inputField.text; for
                // example "abc" matches a name containing "xABCy".
                var matchingCards = cards.Where(c => c.name.Contains(inputField.text, StringComparison.OrdinalIgnoreCase)).ToList();
                // When nothing matches, the list on screen stays as it was.
                if (matchingCards.Count > 0)
                {
                    CardsSwipe(matchingCards);

                }
            }
        }
        else
        {
            CardsSwipe(cards);
        }
    }
    public void SetUpForIPL()
    {
        // Sets the filter and side deck mode for the next query without starting one.
        previousValue = FilterValue.GetFilterValueForIPL();
        allCardsView.isIPLMode = true;
        cardFilterSelection.SetIPLValue();
    }
    public void SetUpForODI()
    {
        previousValue = FilterValue.GetFilterValueForODI();
        allCardsView.isIPLMode = false;
        cardFilterSelection.SetODIValue();
    }
    #endregion END

}

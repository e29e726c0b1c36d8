/*
 * Drives the pre-match panel where the player picks ODI or IPL, swipes between rooms that each set
 * a card count and an entry prize, and in multiplayer picks a player count. Toggle changes, page
 * swipes and player-count taps all write into the shared GameConfig. OnNext hands that config to
 * GameManager for an AI game, or to MultiPlayerManager and the caller's mediator for a hosted one.
 * Show opens the panel, and each exit runs HideAnimation, which fades and scales the panel out,
 * runs an optional follow-up and destroys the panel's GameObject.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class GameModeSelectionPanel : MonoBehaviour
{
    [Space(10f)]
    public Toggle odiToggle;
    public Toggle iplToggle;
    [Space(10f)]
    public Button onNext;
    public Button onBeck;
    [Space(10f)]
    public GameConfig gameConfig;
    [Space(10f)]
    public Transform target;
    public Vector3 fromScale;
    public Vector3 toScale;
    public AnimationCurve scaleCurve;
    public AlphaLerp alphaLerp;
    public Text warningText;
    public CanvasGroup canvasGroup;
    /// <summary>
    /// Number of cards in the player's deck for the selected match type; rooms needing more than
    /// this stay closed.
    /// </summary>
    int maxNumOfCards;
    public int MINIMUM_CARDS;
    /// <summary>
    /// odi and ipl cache the last seen toggle states so OnMatchTypeChange can tell whether anything
    /// changed.
    /// </summary>
    bool odi;
    bool ipl;
    public Button deckButton;
    public GameObject mainLayout;
    public Button[] numberOfPlayersButtons;
    public ScrollSnap scrollSnap;
    public RectTransform contentRectTransform;
    public GameRoomDetails currentRoom;
    MultiplayerMediator1 refrenernceMediator;

    /// <summary>
    /// Listeners are added on every enable and removed wholesale on disable, so a re-enabled panel
    /// does not stack duplicate handlers.
    /// </summary>
    private void OnEnable()
    {
        odiToggle.onValueChanged.AddListener(OnMatchTypeChange);
        iplToggle.onValueChanged.AddListener(OnMatchTypeChange);
        scrollSnap.onPageChange += scrollSnap_onPageChange;
        onNext.onClick.AddListener(OnNext);
        onBeck.onClick.AddListener(OnBack);
        deckButton.onClick.AddListener(GotoDeck);
        InitializeMatchTypes();
        UpdateNumOfCards();
    }

    public void OnDisable()
    {
        odiToggle.onValueChanged.RemoveAllListeners();
        iplToggle.onValueChanged.RemoveAllListeners();
        onNext.onClick.RemoveAllListeners();
        onBeck.onClick.RemoveAllListeners();
        deckButton.onClick.RemoveAllListeners();
        scrollSnap.onPageChange -= scrollSnap_onPageChange;
    }

    public void PlayToggleSound()
    {
        SoundManager.Instance.PlayToggleSound();
    }

    public void PlaySwipeSound()
    {
        SoundManager.Instance.PlaySwishedOutSound();
    }

    private void UpdateNumOfCards()
    {
        // Example: with IPL selected and 12 IPL deck cards, maxNumOfCards is 12 whatever the ODI
        // deck holds.
        maxNumOfCards = iplToggle.isOn ? CardDatabase.instance.MyDeckCardsForIPL.Count : CardDatabase.instance.MyDeckCardsForODI.Count;
        // The main layout is shown only if the deck meets the first room's card count. Otherwise
        // the warning text and the deck button replace it.
        ShowHideDepandentGameObjects(maxNumOfCards >= contentRectTransform.GetChild(0).GetComponent<GameRoomDetails>().nuumberOfcards );
    }
    private void InitializeMatchTypes()
    {
        Debug.Log("Initializing match types");
        odiToggle.isOn = true;
        iplToggle.isOn = (odiToggle == true) ? false : true;
        // With the ODI toggle switched on, the IPL toggle ends up off and the config starts as
        // ODI.
        gameConfig.matchType = (iplToggle.isOn == true) ? MatchType.IPL : MatchType.ODI;
        Debug.Log("abcd "+gameConfig.matchType);
        UpdateNumOfCards();

        odi = odiToggle.isOn;
        ipl = iplToggle.isOn;
    }

    private void OnMatchTypeChange(bool value)
    {
        // Recomputes the card count only when either toggle differs from the cached state, so
        // repeated callbacks for the same state are skipped. matchType is reassigned on every
        // call.
        if (!(odiToggle.isOn == odi && iplToggle.isOn == ipl))
        {
            UpdateNumOfCards();
            odi = odiToggle.isOn;
            ipl = iplToggle.isOn;
        }
        gameConfig.matchType = (iplToggle.isOn == true) ? MatchType.IPL : MatchType.ODI;
    }

    private void ShowHideDepandentGameObjects(bool show)
    {
        for (int i = 0; i < numberOfPlayersButtons.Length; i++)
        {
            // Player-count buttons appear only in multiplayer and only when the deck is large
            // enough.
            numberOfPlayersButtons[i].gameObject.SetActive(gameConfig.gameMode == GameMode.Multiplayer && show);
        }
        for (int i = 0; i < contentRectTransform.childCount; i++)
        {
            var room = contentRectTransform.GetChild(i).GetComponent<GameRoomDetails>();
            if (room != null)
            {
                if (IsRoomOpen(room))
                {
                    room.EnableRoom();
                }
                else
                {
                    room.DisableRoom();
                }
            }
        }
        warningText.gameObject.SetActive(!show);
        mainLayout.gameObject.SetActive(show);
        deckButton.gameObject.SetActive(!show);
        // The Next button follows the room under the current scroll page, and the player count is
        // reset to two through TotalPlayers(0).
        GameRoomDetails currentRoom = contentRectTransform.GetChild(scrollSnap.CurrentPage()).GetComponent<GameRoomDetails>();
        onNext.gameObject.SetActive(IsRoomOpen(currentRoom));
        TotalPlayers(0);
    }

    private bool IsRoomOpen(GameRoomDetails room)
    {
        // A room is open when the deck has at least its card count and the coins cover its prize.
        // Example: 10 cards and 80 coins against a room of 11 cards and prize 50 gives closed,
        // because 11 > 10.
        return room.nuumberOfcards <= maxNumOfCards && CardDatabase.instance.Coins >= room.prize;
    }

    private void GotoDeck()
    {
        SoundManager.Instance.PlayButtonTapSound();
        // The deck screen opens only after the hide animation finishes, and the panel is destroyed
        // right after it.
        StartCoroutine(HideAnimation(() => OnHideWithGotoDeck()));

    }

    /// <summary>
    /// Swiping to a room copies its card count and prize into the config as the game's card count
    /// and bet value; children without GameRoomDetails are skipped.
    /// </summary>
    private void scrollSnap_onPageChange(int page)
    {
        GameRoomDetails gameRoomDetails=contentRectTransform.GetChild(page).GetComponent<GameRoomDetails>();
        if(gameRoomDetails != null)
        {
            onNext.gameObject.SetActive(IsRoomOpen(gameRoomDetails));

            gameConfig.numberOfCards = gameRoomDetails.nuumberOfcards;
            gameConfig.betValue = gameRoomDetails.prize;
        }
    }

    /// <summary>
    /// Show this instance.
    /// A method to show the panel with an animation
    /// </summary>
    public void Show(bool isMultiPlayerScreen)
    {

        gameObject.SetActive(true);
        StartCoroutine(ShowAnimation(isMultiPlayerScreen));
        // gameMode is set after the coroutine starts, but the coroutine waits one frame before
        // calling UpdateNumOfCards, so the player-count buttons see the new mode.
        gameConfig.gameMode = isMultiPlayerScreen == true ? GameMode.Multiplayer : GameMode.PlayWithAI; 
    }

    public void Show(bool isMultiPlayerScreen, MultiplayerMediator1 multiplayerMediator1)
    {

        // Sets gameMode before activation because OnEnable, triggered by SetActive inside Show,
        // already evaluates the player-count buttons.
        gameConfig.gameMode = isMultiPlayerScreen == true ? GameMode.Multiplayer : GameMode.PlayWithAI;
        refrenernceMediator = multiplayerMediator1;
        Show(isMultiPlayerScreen);
    }

    /// <summary>
    /// On next click moves to game screen.
    /// </summary>
    private void OnNext()
    {
        Debug.Log("next clicked");
        SoundManager.Instance.PlayButtonTapSound();
        Debug.Log(gameConfig.gameMode);
        if (gameConfig.gameMode == GameMode.Multiplayer)
        {
            // Multiplayer hands the config to MultiPlayerManager and hosts through the mediator
            // passed to the two-argument Show, so this path needs that overload.
            MultiPlayerManager.instance.gameConfig = gameConfig;
            refrenernceMediator.HostGame();
            StartCoroutine(HideAnimation(null));
        }
        else
        {
            Debug.Log("starting Ai in "+gameConfig.matchType);
            // AI games copy the difficulty from CardDatabase and start on GameManager, then switch
            // to the game screen only once the panel has faded out.
            gameConfig.gameDifficultyMode = CardDatabase.instance.GameDifficulty;
            Debug.Log(gameConfig.betType);
            GameManager.instance.StartGameThread(gameConfig);     
            StartCoroutine(HideAnimation(() =>
            {
                UIManager.instance.ChangeScreen(UIManager.instance.gameModeSelection, UIManager.instance.gameMediator);
            }));
        }
    }

    private void OnBack ()
    {
        SoundManager.Instance.PlayButtonTapSound();
        StartCoroutine(HideAnimation(null));
    }

    private void OnHideWithGotoDeck()
    {
            if(gameConfig.gameMode == GameMode.PlayWithAI)
            {
                SetAllCardMediatorAccordingToMatchType();
                UIManager.instance.ChangeScreen(UIManager.instance.gameModeSelection, UIManager.instance.allCardsMediator, 0f, UIManager.instance.homeMediator);
            }
            else
            {
                SetAllCardMediatorAccordingToMatchType();
                UIManager.instance.ChangeScreen(UIManager.instance.multiplayer, UIManager.instance.allCardsMediator, 0f, UIManager.instance.homeMediator);
            }
    }

    private void SetAllCardMediatorAccordingToMatchType()
    {
        AllCardsMediator allCardMediator = UIManager.instance.allCardsMediator as AllCardsMediator;
        if (gameConfig.matchType == MatchType.IPL)
        {
            allCardMediator.SetUpForIPL();
        }
        if (gameConfig.matchType == MatchType.ODI)
        {
            allCardMediator.SetUpForODI();
        }
    }

    /// <summary>
    /// Shows the animation :: Scale 0 from 1
    /// </summary>
    /// <returns>The animation.</returns>
    IEnumerator ShowAnimation(bool isMultiPlayerScreen)
    {
        // Lerp with t of 0 gives 0, so the panel starts invisible at fromScale before the first
        // frame is drawn.
        canvasGroup.alpha = Mathf.Lerp(0, 1, 0);
        target.localScale = Vector3.Lerp(fromScale, toScale, scaleCurve.Evaluate(0));
        alphaLerp.alphaLerpValue = 0;
        yield return 0;
        UpdateNumOfCards();
        float time = 0f;
        // time grows by five times the frame time, so the fade lasts about 0.2 seconds. The values
        // are pinned to their end state afterwards because the last step inside the loop lands at
        // or below 1.
        while (time <= 1)
        {
            canvasGroup.alpha = Mathf.Lerp(0, 1, time);
            target.localScale = Vector3.Lerp(fromScale, toScale, scaleCurve.Evaluate(time));
            alphaLerp.alphaLerpValue = time;
            yield return 0;
            time += Time.deltaTime * 5f;
        }
        canvasGroup.alpha = 1;
        target.localScale = Vector3.Lerp(fromScale, toScale, 1);
        alphaLerp.alphaLerpValue = 1;
    }

    /// <summary>
    /// Hides the animation :: Scale 1 to 0.
    /// After animation executes the action with null check and destroy the panel.
    /// </summary>
    /// <returns>The animation.</returns>
    /// <param name="action">Reference to the action method.</param>
    IEnumerator HideAnimation(Action action)
    {

        float time = 0f;
        while (time <= 1)
        {
            canvasGroup.alpha = Mathf.Lerp(1, 0, time);
            target.localScale = Vector3.Lerp(toScale, fromScale, scaleCurve.Evaluate(time));
            alphaLerp.alphaLerpValue = 1 - time;
            yield return 0;
            time += Time.deltaTime * 5f;
        }

        target.localScale = Vector3.Lerp(toScale, fromScale, 1);
        canvasGroup.alpha = 0f;
        alphaLerp.alphaLerpValue = 0;
        // Holds one more frame at the hidden state before the follow-up runs and the panel
        // GameObject is destroyed; the panel cannot be reused afterwards.
        yield return 0;

        if (action != null)
            action();

        
        Destroy(gameObject);
    }

    public void TotalPlayers(int index)
    {
        
        for (int i = 0; i < numberOfPlayersButtons.Length; i++)
        {
            numberOfPlayersButtons[i].interactable = true;
        }
        // The pressed button is made non-interactable to mark it as chosen, and the player count
        // becomes index + 2, so index 0 means two players.
        numberOfPlayersButtons[index].interactable = false;

        gameConfig.numberOfPlayers = index + 2;
    }
}

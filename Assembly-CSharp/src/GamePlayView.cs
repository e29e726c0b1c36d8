/*
 * Builds and animates the card table for one match. Init lays out up to four player slots and
 * creates one CardView per player. Each card starts at its player's deck position, with an empty
 * layout point as its target. The cards, cardPositionPoint, playersDeckPosition and playersInfo
 * arrays all share the same player index. Coroutines move the cards between decks and layout
 * points, fade a black overlay for zoom mode, and run a turn timer that reports progress and then
 * advances the turn. The move animations raise GamePlayMediator.isGameCoroutineRunning while they
 * run, and Reset destroys what Init created, so Init must run again before the next match.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.UI.Views;

public class GamePlayView : MonoBehaviour, IGamePlayView
{
    /// <summary>
    /// Set in Awake, so the last GamePlayView to awake is the one other code reaches.
    /// </summary>
    public static GamePlayView instance;
    public delegate void OnTimerValueChange(float time);
    /// <summary>
    /// Fed by Timer with turn progress from 0 to 1, ending with an exact 1 just before the turn
    /// advances.
    /// </summary>
    public static event OnTimerValueChange onTimerValueChange;
    public CardView cardPrefab;
    public Text infoMsgText;
    public Transform cardsParentLayout;
    public Transform cardsParent;
    public AnimationCurve cardsPositionSetupCurve;
    public AnimationCurve getCardsFromPlayersDeckScaleAnimationCurve;
    /// <summary>
    /// Rebuilt by Init with one card per player; index i is the same player in every per-player
    /// array.
    /// </summary>
    public CardView[] cards;
    public Transform[] cardPositionPoint;
    public RectTransform[] playersDeckPosition;
    public PlayerInfo[] playersInfo;
    public RectTransform removeCardPosition;
    public Image blackFadeImage;
    public Image[] deckImages;
    public Sprite[] deckSprites;
    public GameObject sceneGameObject;

    /// <summary>
    /// Holds the running turn timer so it can be stopped; StartTimer cancels the old one first, so
    /// at most one Timer started through it runs.
    /// </summary>
    private Coroutine timer;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// players.Count must not exceed the lengths of playersDeckPosition and playersInfo, since both
    /// are indexed by player.
    /// </summary>
    public void Init(List<PlayerWithCard> players)
    {
        sceneGameObject.SetActive(true);

        // All four slots are cleared and hidden first, so slots from a larger earlier match don't
        // stay visible.
        for (int i = 0; i < 4; i++)
        {
            playersDeckPosition[i].GetComponent<TurnHighlightTimer>().targetImage.fillAmount = 0;
            playersDeckPosition[i].gameObject.SetActive(false);
            playersInfo[i].ActiveGraphics(false);
        }

        cards = new CardView[players.Count];

        for (int i = 0; i < players.Count; i++)
        {
            playersDeckPosition[i].gameObject.SetActive(true);
            playersInfo[i].gameObject.SetActive(true);
            playersInfo[i].ActiveGraphics(true);
            // The deck sprite is picked by using the match type's numeric value as an index into
            // deckSprites.
            playersDeckPosition[i].GetComponent<TurnHighlightTimer>().SetSprite(deckSprites[(int)GameManager.instance.gameConfig.matchType]);
        }

        // The parent of the third info panel is shown only with more than two players; with 2 it
        // is hidden, with 3 or 4 it is shown.
        playersInfo[2].transform.parent.gameObject.SetActive(players.Count > 2);

        cardPositionPoint = new Transform[players.Count];

        for (int i = 0; i < players.Count; i++)
        {
            // Each card gets an empty, zero-sized RectTransform under cardsParentLayout, and the
            // card flies to that point's position. The card itself sits under cardsParent.
            GameObject card_Parent = new GameObject("Card Parent " + i);
            card_Parent.transform.SetParent(cardsParentLayout, false);
            card_Parent.transform.localScale = Vector3.one;
            RectTransform CardParentRect = card_Parent.AddComponent<RectTransform>();
            CardParentRect.sizeDelta = Vector2.zero;
            cardPositionPoint[i] = card_Parent.transform;
            CardView card = Instantiate<CardView>(cardPrefab);
            card.name = players[i].player.playerName;
            card.transform.SetParent(cardsParent, false);
            card.positionPoint = card_Parent.transform;
            playersDeckPosition[i].gameObject.SetActive(true);
            card.transform.position = playersDeckPosition[i].transform.position;
            card.transform.localScale = playersDeckPosition[i].localScale;
            card.uniqueId = i;
            card.cardOwnerPlayer = players[i].player;
            // Two-way link: later calls find a player's slot through player.view.uniqueId, which
            // equals the index i.
            players[i].player.view = card;
            cards[i] = card;
            playersInfo[i].playerWithCard = players[i];
            cards[i].cardHighlightImage.SetSprite(GameManager.instance.gameConfig.matchType);
            // Multiplayer pictures come from playersPhotos keyed by vieID, with the default
            // picture as fallback. Single player reads GameManager.instance.players[i] instead of
            // the argument and gives the name "BOT" the default picture.
            if (GameManager.isGameModeMultiPlayer)
            {
                if (MultiPlayerManager.instance.playersPhotos.ContainsKey(players[i].player.networkPlayerConfig.vieID))
                {
                    Debug.Log("Gameplayview player image success = " + players[i].player.networkPlayerConfig.vieID);
                    playersInfo[i].userImage.sprite = MultiPlayerManager.instance.playersPhotos[players[i].player.networkPlayerConfig.vieID];
                }
                else
                {
                    Debug.Log("Gameplayview player image fail = " + players[i].player.networkPlayerConfig.vieID);
                    playersInfo[i].userImage.sprite = GameManager.instance.defaultProfilePicture;
                }
            }
            else
            {
                if (!GameManager.instance.players[i].player.playerName.Equals("BOT"))
                {
                    Debug.Log("Player bot image set");
                    playersInfo[i].userImage.sprite = GameManager.instance.players[i].player.picture;
                }
                else
                {
                    Debug.Log("Player bot default image set");
                    playersInfo[i].userImage.sprite = GameManager.instance.defaultProfilePicture;
                }
            }

        }

        UpdatePlayerInfo();
    }

    public void GetCardsFormDecks(bool isDistribute, float time)
    {
        Debug.Log("Get cards form decks");
        StartCoroutine(GetCardsFromPlayersDeck(isDistribute, time));
    }

    public void GiveBackWinnerCardAndRemoveOthersCards(int winnerCardId, float time)
    {
        StartCoroutine(GiveBackWinnerCardRemoveOthersCards(true, winnerCardId, time));
    }

    /// <summary>
    /// Only active cards whose visibility differs are flagged to rotate, so a card already in the
    /// wanted state does not flip again.
    /// </summary>
    public void ShowAllCards(bool flag)
    {
        foreach (var card in cards.Where((x) => x.isCardActive == true))
        {
            if (card.IsCardDataVisible != flag)
            {
                card.doRotate = true;
                card.IsCardDataVisible = flag;
            }
        }
    }

    public void HideAttributeValue()
    {
        foreach (var card in cards)
        {
            card.HideAttributeText();
        }
    }

    public void UpdatePlayerInfo()
    {
        // Info is refreshed only for players whose card is active and whose info graphics are
        // shown.
        for (int i = 0; i < cards.Length; i++)
        {
            if (!cards[i].isCardActive)
                continue;

            if (!playersInfo[i].isActiveGraphics)
                continue;

            playersInfo[i].UpdateData();
        }
    }

    public void ResetCards()
    {
        foreach (var card in cards)
        {
            card.Reset();
        }
    }

    public void HideAllCards()
    {
        foreach (var card in cards)
        {
            card.gameObject.SetActive(false);
        }
    }

    public void SetCardData(List<PlayerWithCard> playersWithData)
    {
        // playersWithData.Count must not exceed cards.Length; each card gets its own index as its
        // data id.
        for (int i = 0; i < playersWithData.Count; i++)
        {
            cards[i].SetData(i, playersWithData[i].currentActiveCard, playersWithData[i].player);
        }
    }

    public void ZoomViewSetActive(PlayerWithCard currentPlayer, bool value, float time)
    {
        // The zoom flag changes at once, before the fade and card animation finish.
        // SetAsLastSibling draws the zoomed card above its siblings.
        GamePlayMediator.isGameCardZoomActive = value;
        StartCoroutine(BlackFade(value, time));
        currentPlayer.player.view.transform.SetAsLastSibling();
        StartCoroutine(currentPlayer.player.view.ShowCardInZoomModedEnumerator(value, time));
    }

    public void HighLightCurrentActivePlayer(PlayerWithCard currentPlayer, bool active, GameMode gameMode)
    {
        // AI games return here, so no slot highlight and no turn timer run.
        if (gameMode == GameMode.PlayWithAI)
            return;

        if (active)
        {
            Debug.Log("StartTime called for iamge fill up :)");
            playersDeckPosition[currentPlayer.player.view.uniqueId].GetComponent<TurnHighlightTimer>().StartTime();
            StartTimer(gameMode);
        }
        else
        {
            // Deactivating stops the fill timer on every slot and the turn countdown, so NextTurn
            // is not called for this turn.
            for (int i = 0; i < playersDeckPosition.Length; i++)
            {
                playersDeckPosition[i].GetComponent<TurnHighlightTimer>().StopTime();
            }

            playersDeckPosition[currentPlayer.player.view.uniqueId].GetComponent<TurnHighlightTimer>().StopTime();

            if (timer != null)
                StopCoroutine(timer);
        }
    }

    public void StartTimer(GameMode mode)
    {
        if (timer != null)
            StopCoroutine(timer);

        timer = StartCoroutine(Timer(mode));
    }

    public void SetCardsViewInteractable(bool value)
    {
        for (int i = 0; i < cards.Length; i++)
        {
            cards[i].GetComponent<Button>().interactable = value;
        }
    }

    /// <summary>
    /// time runs from 0 to 1 at rate 1/totalTime. Because timeScale is 0.7 meanwhile, a totalTime
    /// of 0.5 lasts about 0.71 real seconds. With totalTime 0, the rate is infinite and the loop
    /// ends after one frame. getcards true plays deck to layout point, false plays it backwards.
    /// LerpWithoutClamp lets the curves overshoot the end points.
    /// </summary>
    IEnumerator GetCardsFromPlayersDeck(bool getcards, float totalTime)
    {
        Debug.Log("Card Given :)");
        GamePlayMediator.isGameCoroutineRunning = true;
        float time = 0;
        float rate = 1f / totalTime;
        Time.timeScale = 0.7f;
        while (time <= 1)
        {
            float lerpValue = getcards ? time : 1 - time;

            for (int i = 0; i < cards.Length; i++)
            {
                if (!cards[i].isCardActive)
                    continue;

                cards[i].transform.position = Utility.LerpWithoutClamp(playersDeckPosition[i].transform.position, cardPositionPoint[i].transform.position, cardsPositionSetupCurve.Evaluate(lerpValue));
                cards[i].transform.localScale = Utility.LerpWithoutClamp(playersDeckPosition[i].transform.localScale, Vector3.one, getCardsFromPlayersDeckScaleAnimationCurve.Evaluate(lerpValue));
            }

            yield return 0;
            time += Time.deltaTime * rate;
        }

        // The last frame can stop with time just under 1, so cards are snapped exactly onto the
        // end position and scale.
        for (int i = 0; i < cards.Length; i++)
        {
            if (!cards[i].isCardActive)
                continue;

            cards[i].transform.position = Vector3.Lerp(playersDeckPosition[i].transform.position, cardPositionPoint[i].transform.position, getcards ? 1 : 0);
            cards[i].transform.localScale = Vector3.Lerp(playersDeckPosition[i].transform.localScale, Vector3.one, getcards ? 1 : 0);
        }
        // timeScale is global, so restoring it here also restores every other time-based effect.
        Time.timeScale = 1f;
        GamePlayMediator.isGameCoroutineRunning = false;
    }

    /// <summary>
    /// Every active card moves from its layout point toward the winner's deck slot and takes on
    /// that slot's scale. The only caller passes getcards as true.
    /// </summary>
    IEnumerator GiveBackWinnerCardRemoveOthersCards(bool getcards, int winnerId, float totalTime)
    {
        GamePlayMediator.isGameCoroutineRunning = true;

        float time = 0;
        float rate = 1f / totalTime;
        while (time <= 1)
        {
            float lerpValue = getcards ? time : 1 - time;

            for (int i = 0; i < cards.Length; i++)
            {
                if (!cards[i].isCardActive)
                    continue;

                cards[i].transform.position = Utility.LerpWithoutClamp(cardPositionPoint[i].transform.position, playersDeckPosition[winnerId].transform.position, cardsPositionSetupCurve.Evaluate(lerpValue));
                cards[i].transform.localScale = Utility.LerpWithoutClamp(Vector3.one, playersDeckPosition[winnerId].transform.localScale, getCardsFromPlayersDeckScaleAnimationCurve.Evaluate(lerpValue));
            }

            yield return 0;
            time += Time.deltaTime * rate;
        }

        // time is already above 1 here, for example 1.02, and the curves are evaluated at that
        // value for the final placement.
        float finalValue = getcards ? time : 1 - time;
        for (int i = 0; i < cards.Length; i++)
        {
            if (!cards[i].isCardActive)
                continue;

            cards[i].transform.position = Vector3.Lerp(cardPositionPoint[i].transform.position, playersDeckPosition[winnerId].transform.position, cardsPositionSetupCurve.Evaluate(finalValue));
            cards[i].transform.localScale = Vector3.Lerp(Vector3.one, playersDeckPosition[winnerId].transform.localScale, getCardsFromPlayersDeckScaleAnimationCurve.Evaluate(finalValue));
        }
        GamePlayMediator.isGameCoroutineRunning = false;
    }

    /// <summary>
    /// Alpha goes from 0 to 0.5 when fading in, or the reverse when fading out. The overlay stays
    /// active during the fade and is switched off at the end only when fading out.
    /// </summary>
    public IEnumerator BlackFade(bool setActive, float totalTime)
    {
        Debug.Log("Blacj fade called :)");
        float time = 0;
        Color color = blackFadeImage.color;
        blackFadeImage.gameObject.SetActive(true);
        float rate = 1f / totalTime;
        while (time <= 1)
        {
            color.a = Mathf.Lerp(0, 0.5f, setActive ? time : 1 - time);
            blackFadeImage.color = color;
            yield return 0;
            time += Time.deltaTime * rate;
        }
        color.a = Mathf.Lerp(0, 0.5f, setActive ? 1 : 0);
        blackFadeImage.color = color;
        blackFadeImage.gameObject.SetActive(setActive);
    }

    IEnumerator Timer(GameMode mode)
    {
        float time = 0;
        // At rate 0.1, progress needs about 10 seconds of scaled time to reach 1.
        float rate = 0.1f;

        while (time <= 1f)
        {
            if (onTimerValueChange != null)
            {
                onTimerValueChange(time);
            }
            yield return 0;
            time += Time.deltaTime * rate;
        }
        yield return 0;
        if (onTimerValueChange != null)
        {
            onTimerValueChange(1f);
        }
        // This runs only if the turn runs out; stopping the coroutine through StartTimer or
        // HighLightCurrentActivePlayer(false) prevents it.
        UIManager.instance.gamePlayMediator.NextTurn();
    }

    public void Reset()
    {
        Debug.Log("Reset call yea :D");
        blackFadeImage.gameObject.SetActive(false);
        // This stops this view's animations and the turn timer, then each card's coroutines,
        // before the cards are destroyed. The cards array keeps the destroyed references until
        // Init replaces it.
        StopAllCoroutines();
        for (int i = 0; i < cards.Length; i++)
        {
            cards[i].StopAllCoroutines();
            Destroy(cards[i].gameObject);
        }
        Utility.DeleteAllChildrenForEditor(cardsParentLayout);
    }

    internal void StartHighlight()
    {
        // Only the local player's card is highlighted: winning colours if that player is the
        // winner, losing colours otherwise.
        if (GameManager.instance.winner.player == GameManager.instance.YourProfile)
        {
            GameManager.instance.YourProfile.view.HighlightCard(true, GameManager.instance.YourProfile.view.winningColorForBorder, GameManager.instance.YourProfile.view.winningColorForShadow);
        }
        else
        {
            GameManager.instance.YourProfile.view.HighlightCard(true, GameManager.instance.YourProfile.view.loosingColorForBorder, GameManager.instance.YourProfile.view.loosingColorForShadow);
        }
    }

    internal void StopHighlight()
    {

        foreach (var card in cards)
        {
            card.HighlightCard(false, Color.white, Color.white);
        }
    }

    public void RemovePlayerInfo(int id)
    {
        // Only the deck slot is hidden; the player's card and info panel are left as they are.
        playersDeckPosition[id].gameObject.SetActive(false);
    }
}

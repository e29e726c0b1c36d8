/*
 * Links GameManager's game events and card clicks to GamePlayView. It sets the deck backs when a
 * game is initialized, deals and zooms cards on each turn, plays the end-of-round animation and
 * opens the game-over panel. After each round, AnimationPlayWait moves currentTrunIndex forward.
 * In single player it then starts the next turn locally; in multiplayer only the server does this
 * and sends the next turn to the others by RPC. The static flags isGameCardZoomActive and
 * isGameCoroutineRunning are cleared on initialize and on reset, and SkipTurnForDisconnectedPlayer
 * reads them. Disconnects and timeouts either end the game or move the turn to the next active
 * player, with the server picking the next player.
 */
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

public class GamePlayMediator : Mediator
{
    public GamePlayView gamePlayView;
    public SettingViewForGame settingViewForGame;

    /// <summary>
    /// Static, so these flags keep their values across mediator instances until the initialize or
    /// reset handlers clear them.
    /// </summary>
    public static bool isGameCardZoomActive = false;
    public static bool isGameCardDistrubutedActive = false;
    public static bool isGameCoroutineRunning = false;

    Player winner;

    private void Awake()
    {
        // Falls back to a child GamePlayView when none was assigned.
        if (!gamePlayView)
        {
            gamePlayView = this.GetComponentInChildren<GamePlayView>();
        }
    }

    private void OnEnable()
    {
        CardView.onCardClickd += CardView_onCardClickd;
        CardView.onPropertyClickd += CardView_onPropertyClickd;
        GameManager.onGameReset += GameManager_onGameReset;
        GameManager.onWinnerCalculationDone += GameManager_onWinnerCalculationDone;
        GameManager.onPlayersRandomTurnSet += GameManager_onPlayersRandomTurnSet;
        GameManager.onCardDataSet += GameManager_onCardDataSet;
        GameManager.onGameStart += GameManager_onGameStart;
        GameManager.onTurnChange += GameManager_onTurnChange;
        GameManager.onGameOver += GameManager_onGameOver;
        GameManager.onDistrubuteCardsAnimationStart += GameManager_onDistrubuteCardsAnimationStart;
        GameManager.onGameInitialize += GameManager_onGameInitialize;
    }

    private void OnDisable()
    {
        CardView.onCardClickd -= CardView_onCardClickd;
        CardView.onPropertyClickd -= CardView_onPropertyClickd;
        GameManager.onGameReset -= GameManager_onGameReset;
        GameManager.onWinnerCalculationDone -= GameManager_onWinnerCalculationDone;
        GameManager.onPlayersRandomTurnSet -= GameManager_onPlayersRandomTurnSet;
        GameManager.onCardDataSet -= GameManager_onCardDataSet;
        GameManager.onGameStart -= GameManager_onGameStart;
        GameManager.onTurnChange -= GameManager_onTurnChange;
        GameManager.onGameOver -= GameManager_onGameOver;
        GameManager.onDistrubuteCardsAnimationStart -= GameManager_onDistrubuteCardsAnimationStart;
        GameManager.onGameInitialize -= GameManager_onGameInitialize;
    }

    private void GameManager_onGameInitialize(GameConfig config)
    {
        isGameCardZoomActive = false;
        isGameCoroutineRunning = false;

        // The card back sprite is chosen by match type, so cardBackSideSprite must hold an entry
        // for each MatchType value.
        Sprite sprite = GameManager.instance.cardBackSideSprite[(int)config.matchType];
        // Every deck image shows the same back sprite.
        for (int i = 0; i < gamePlayView.deckImages.Length; i++)
        {
            gamePlayView.deckImages[i].sprite = sprite;
        }
    }

    private void GameManager_onDistrubuteCardsAnimationStart(float time)
    {
        Debug.Log("Gamemanafer_on distrubute Cards Animationstart");
        gamePlayView.GetCardsFormDecks(true, time);
    }

    private void GameManager_onPlayersRandomTurnSet(List<PlayerWithCard> playersWithData)
    {
        gamePlayView.Init(playersWithData);
    }

    private void GameManager_onGameOver(GameResult result)
    {
        gamePlayView.HideAllCards();
        gamePlayView.sceneGameObject.SetActive(false);

        // Loads the "Panel-Over" prefab, parents it here without keeping its world position, and
        // tells it whether your profile is among result.players.
        GameObject temp = (GameObject)Instantiate(Resources.Load("Panel-Over"));
        temp.transform.SetParent(this.transform, false);
        GameOverView popup = temp.GetComponent<GameOverView>();
        popup.Show(GameManager.instance.gameConfig, result.players.Any(x=>x==GameManager.instance.YourProfile), result);
    }

    private void GameManager_onTurnChange(PlayerWithCard currentPlayer, float time)
    {
        // The message depends on whose turn it is; the fade image becomes the first sibling, so it
        // is drawn behind its siblings.
        gamePlayView.infoMsgText.text = GameManager.instance.IsYourTurn() ? "Your Turn" : "Best Of Luck";

        gamePlayView.blackFadeImage.transform.SetAsFirstSibling();

        gamePlayView.HighLightCurrentActivePlayer(currentPlayer, true, GameManager.instance.gameConfig.gameMode);

        // Makes the current player's card clickable again; CardView_onCardClickd turns all card
        // views off after a click.
        currentPlayer.player.view.IsInteractable = true;
        CardZoom(true, time);
    }

    private void GameManager_onGameStart()
    {
        gamePlayView.UpdatePlayerInfo();
        gamePlayView.infoMsgText.text = "Best Of Luck";
    }

    private void GameManager_onWinnerCalculationDone(PlayerWithCard currentPlayer)
    {
        // All end-of-round handling runs in AnimationPlayWait.
        StartCoroutine(AnimationPlayWait());
    }

    private void GameManager_onCardDataSet(List<PlayerWithCard> playersWithData)
    {
        gamePlayView.SetCardData(playersWithData);
    }


    private void CardView_onCardClickd(Player cardOwner, CardDataWithProperty data, CardView view)
    {
        // Locks every card view, then on each pass marks the clicked view's data visible, and
        // makes it rotate if any card in gamePlayView.cards belongs to the current active player.
        gamePlayView.SetCardsViewInteractable(false);

        for (int i = 0; i < gamePlayView.cards.Length; i++)
        {
            if (gamePlayView.cards[i].cardOwnerPlayer.uniqueId == (GameManager.instance.CurrentActivePlayer.player.uniqueId))
            {
                view.doRotate = true;
            }

            view.IsCardDataVisible = true;
        }
    }

    private void CardView_onPropertyClickd(Player cardOwner, CardDataWithProperty data, CardView view)
    {
        // Choosing a property removes the highlight from the current player.
        gamePlayView.HighLightCurrentActivePlayer(GameManager.instance.CurrentActivePlayer,false, GameManager.instance.gameConfig.gameMode);
    }

    private void GameManager_onGameReset()
    {
        gamePlayView.ResetCards();
        gamePlayView.infoMsgText.text = string.Empty;

        // Clearing the flags here keeps SkipTurnForDisconnectedPlayer from waiting on values left
        // by an earlier game.
        isGameCardZoomActive = false;
        isGameCoroutineRunning = false;
    }

    //---------------------------Logic to wait before game next turn when someone has won or lost card

    IEnumerator AnimationPlayWait()
    {
        // Fixed waits come to 0.9 + 0.3 + 1 + 0.9 = 3.1 seconds, plus DISPLAY_ALL_CARDS while
        // results are shown: zoom out, show all cards, show the win or loss message, hide, then
        // return the winner's cards.
        gamePlayView.HighLightCurrentActivePlayer(GameManager.instance.CurrentActivePlayer, false, GameManager.instance.gameConfig.gameMode);
        CardZoom(false,Constants.CURRENT_PLAYER_CARD_ZOOM);

        yield return new WaitForSeconds(0.9f);

        gamePlayView.ShowAllCards(true);
        yield return new WaitForSeconds(0.3f);

        gamePlayView.StartHighlight();
        gamePlayView.infoMsgText.text = GameManager.instance.IsYouAreWinner() ? "Win" : "Loose";
        yield return new WaitForSeconds(Constants.DISPLAY_ALL_CARDS);


        gamePlayView.HideAttributeValue();
        gamePlayView.StopHighlight();
        gamePlayView.ShowAllCards(false);

        yield return new WaitForSeconds(1f);

        gamePlayView.GiveBackWinnerCardAndRemoveOthersCards(GameManager.instance.winner.player.view.uniqueId,0.8f);
        yield return new WaitForSeconds(0.9f);


        // In multiplayer only the server advances the index and announces the next turn; clients
        // change nothing here.
        if (GameManager.isGameModeMultiPlayer)
        {
            if (Network.isServer)
            {
                GameManager.instance.currentTrunIndex += 1;
                NextTurnRpcCallToOthers(GameManager.instance.currentTrunIndex, GameManager.instance.winner);
            }
        }
        else
        {
            Debug.Log("After select attribute  :) 1");
            // Single player advances the index, refreshes player info, then starts the next turn
            // or builds the result once the game is over.
            GameManager.instance.currentTrunIndex += 1; // move next turn :0
            gamePlayView.UpdatePlayerInfo();
            if (!GameManager.instance.IsGameOver())
            {
                GameManager.instance.NextTurn(GameManager.instance.currentTrunIndex);
            }
            else
            {
                GameManager.instance.OnGameResultGenerate();
            }
        }

    }

    /// <summary>
    /// Takes the index as given instead of incrementing it, so each peer ends on the server's
    /// index, then starts the given player's turn unless the game is over.
    /// </summary>
    internal void NextTurnCall(int index,PlayerWithCard currentPlayer)
    {
        Debug.Log("After Select Attibute :) 2");
        GameManager.instance.currentTrunIndex = index; // move next turn :0
        gamePlayView.UpdatePlayerInfo();
        if (!GameManager.instance.IsGameOver())
        {
            GameManager.instance.NextTurnForMultiPlayer(index,currentPlayer);
        }
        else
        {
            GameManager.instance.OnGameResultGenerate();
        }
    }
    #region VIEW LIFECYCLE


    public override void OnShow()
    {
        // Showing and hiding toggle the first child, which holds the screen content.
        transform.GetChild(0).gameObject.SetActive(true);
    }
    public override void OnHide()
    {
        transform.GetChild(0).gameObject.SetActive(false);
    }

    #endregion

    #region GAMESETTING&PAUSE

    public void OnSettingClick()
    {
        // Against AI the pause panel is created once, and while settingViewForGame is set further
        // clicks do nothing. In multiplayer a confirmation popup appears; YES restores time,
        // settles won and lost cards, resets the view and game data, leaves the network and goes
        // home after 0.2 seconds.
        if (GameManager.instance.gameConfig.gameMode == GameMode.PlayWithAI)
        {
            if (settingViewForGame == null)
            {
                Debug.Log("aaaaaaaaaaaaaaaaaaaaaaaaaa");
                GameObject temp = (GameObject)Instantiate(Resources.Load("Panel-GamePause"));
                temp.transform.SetParent(this.transform, false);
                settingViewForGame = temp.GetComponent<SettingViewForGame>();
                settingViewForGame.OnShow();
            }
        }
        else if (GameManager.instance.gameConfig.gameMode == GameMode.Multiplayer)
        {
            UIManager.instance.ClearPopup();

            UIManager.instance.Show("PAUSE", "Are you sure want to quit the current Game?",
                () =>
                {
                    Time.timeScale = 1f;
                    SoundManager.Instance.StopInGameSound();

                    CardDatabase.instance.AddWinCards();
                    CardDatabase.instance.RemoveLooseCards();

                    UIManager.instance.gamePlayMediator.gamePlayView.Reset();

                    GameManager.instance.ResetAllData();

                    UIManager.instance.gamePlayMediator.gamePlayView.sceneGameObject.SetActive(false);
                    MultiPlayerManager.instance.ClearNetworkData();
                    MultiPlayerManager.instance.Disconnect();
                    UIManager.instance.ChangeScreen(UIManager.instance.gameMediator, UIManager.instance.homeMediator, 0.2f);
                },
                () =>
                {
                    // NO only clears the pause flag and returns to the game.
                    SettingViewClick.instance.isGamepause = false;
                }, "YES", "NO");

        }
    }

    internal void Reset()
    {
        gamePlayView.infoMsgText.text = string.Empty;
        // Stops every coroutine on this mediator, including a round animation or skip sequence in
        // progress.
        StopAllCoroutines();
    }
    #endregion

    #region GAMEMASTERLOGIC

    #region MULTIPLAYER
    internal void OnDisconnectFromServer(NetworkDisconnection casue)
    {     
        // Scaled time stays frozen until BACK sets it to 1 again.
        Time.timeScale = 0;
        UIManager.instance.Show("OPPS", "DISCONNECTED FROM SERVER",(() =>
        {
            Time.timeScale = 1f;
            SoundManager.Instance.StopInGameSound();

            CardDatabase.instance.AddWinCards();
            CardDatabase.instance.RemoveLooseCards();

            UIManager.instance.gamePlayMediator.gamePlayView.Reset();

            GameManager.instance.ResetAllData();

            UIManager.instance.gamePlayMediator.gamePlayView.sceneGameObject.SetActive(false);
            MultiPlayerManager.instance.Disconnect();
            MultiPlayerManager.instance.ClearNetworkData();
            UIManager.instance.ChangeScreen(UIManager.instance.gameMediator, UIManager.instance.homeMediator, 0.2f);

        }), "BACK");
    }

    internal void OnPlayerDisconnect(NetworkPlayer player)
    {
        // Maps the NetworkPlayer's string form to the player's uniqueId; Single throws unless
        // exactly one player has that id.
        string guid = MultiPlayerManager.instance.tempIndexForPlayers[player.ToString()];
        
        PlayerWithCard disconnectedPlayer = GameManager.instance.players.Single(x => x.player.uniqueId.Equals(guid));
        
        Debug.Log("Yeeee player disconnected :)");
        // The game ends for this device when exactly two players are active or the one who left
        // was the server. Example: with three active players and a client leaving, the removal RPC
        // is sent and the player is removed locally instead.
        if ((GameManager.instance.players.Count(x => x.IsPlayerActive) == 2) || disconnectedPlayer.IsServer)//When player only have two players and connection is lost or host is lost == OUT FROM GAME
        {
            Time.timeScale = 0;
            UIManager.instance.Show("OPPS", "OTHER PLAYER DISCONNECTED",(() =>
            {
                Time.timeScale = 1f;
                SoundManager.Instance.StopInGameSound();
                gamePlayView.sceneGameObject.SetActive(false);

                CardDatabase.instance.AddWinCards();
                CardDatabase.instance.RemoveLooseCards();

                UIManager.instance.gamePlayMediator.gamePlayView.Reset();

                GameManager.instance.ResetAllData();

                UIManager.instance.gamePlayMediator.gamePlayView.sceneGameObject.SetActive(false);
                MultiPlayerManager.instance.ClearNetworkData();
                MultiPlayerManager.instance.Disconnect();
                UIManager.instance.ChangeScreen(UIManager.instance.gameMediator, UIManager.instance.homeMediator, 0.2f);
            }), "BACK");

        }
        else
        {
            // Tells the other peers to remove the player, then removes them here.
            MultiPlayerManager.instance.gameObject.GetComponent<GamePlayRpc>().RpcForRemovePlayer(guid);
            RemovePlayer(guid);
        }
    }

    

    #endregion
    #region SINGLEPLAYER

    private void CardZoom(bool show, float time)
    {
        // In multiplayer each device zooms its own player's card; in single player the current
        // active player's card is zoomed.
        if (GameManager.isGameModeMultiPlayer)
        {
            gamePlayView.ZoomViewSetActive(GameManager.instance.YourProfileWithCard(), show, time);
        }
        else
        {
            gamePlayView.ZoomViewSetActive(GameManager.instance.CurrentActivePlayer, show, time);
        }
    }

    internal void RemovePlayer(string id)
    {
        Debug.Log("remove player :)");
        PlayerWithCard removeTihsPlayer = GameManager.instance.players.Single(x => x.player.uniqueId.Equals(id));
        // Stops any round animation on this mediator before the skip sequence starts.
        StopAllCoroutines();
        StartCoroutine(SkipTurnForDisconnectedPlayer(removeTihsPlayer));
    }

    IEnumerator SkipTurnForDisconnectedPlayer(PlayerWithCard removeThisPlayer)
    {
        Debug.Log("Skip turn for disconnected player");
        // Waits one frame at a time while the static flag set elsewhere is true.
        while (isGameCoroutineRunning)
        {
            yield return 0;
        }

        // If a card is zoomed, it plays the same zoom-out and return-to-deck sequence as a
        // timeout, about 2.8 seconds of waits.
        if (isGameCardZoomActive)
        {
            gamePlayView.HighLightCurrentActivePlayer(GameManager.instance.CurrentActivePlayer, false, GameManager.instance.gameConfig.gameMode);
            CardZoom(false, Constants.CURRENT_PLAYER_CARD_ZOOM);

            yield return new WaitForSeconds(0.9f);

            gamePlayView.HideAttributeValue();
            gamePlayView.StopHighlight();
            gamePlayView.ShowAllCards(false);

            yield return new WaitForSeconds(1f);

            gamePlayView.GetCardsFormDecks(false, Constants.DISTRIBUTION_ANIMATION);
            yield return new WaitForSeconds(0.9f);

        }

        // The same list object as GameManager.instance.players, not a copy.
        List<PlayerWithCard> tempList = GameManager.instance.players;

        //Remove card from hand
        removeThisPlayer.player.view.isCardActive = false;
        removeThisPlayer.player.view.gameObject.SetActive(false);

        // The player's view uniqueId indexes the position, info and deck arrays, so those arrays
        // must have an entry for it.
        int index = removeThisPlayer.player.view.uniqueId;

        gamePlayView.cardPositionPoint[index].gameObject.SetActive(false);
        // The comparator's list is rebuilt from players whose IsPlayerActive is true.
        GameManager.instance.gameObject.GetComponent<CardPropertyComparator>().players = tempList.Where(x => x.IsPlayerActive == true).ToList(); // remove the player from compairision
        gamePlayView.playersInfo[index].ActiveGraphics(false);
        gamePlayView.playersDeckPosition[index].gameObject.SetActive(false);

        // The first active player in list order becomes the winner and current player; First
        // throws if no player is active.
        PlayerWithCard firstPlayer = tempList.First(x => x.IsPlayerActive == true);

        GameManager.instance.SetWinnerCurrentPlayer(firstPlayer);

        if (GameManager.isGameModeMultiPlayer)
        {
            if (Network.isServer)
            {
                // Unlike AnimationPlayWait, the index is sent without being advanced.
                NextTurnRpcCallToOthers(GameManager.instance.currentTrunIndex, GameManager.instance.winner);
            }
        }

    }

    public void NextTurn()
    {
        Debug.Log("Next Turn called :)");
        // Only the server sends the timeout RPC; on a client this does nothing.
        if (Network.isServer)
        {
            MultiPlayerManager.instance.GetComponent<GamePlayRpc>().RpcForTimeOut();
        }
    }

    public void SkipTurnCallFromServerForAll()
    {
        StartCoroutine(SkipTurnsOnTimeout());
    }
    
    IEnumerator SkipTurnsOnTimeout()
    {
        Debug.Log("Skip turn time out:)");

        //for auto skip turn
        gamePlayView.HighLightCurrentActivePlayer(GameManager.instance.CurrentActivePlayer, false, GameManager.instance.gameConfig.gameMode);
        CardZoom(false, Constants.CURRENT_PLAYER_CARD_ZOOM);

        yield return new WaitForSeconds(0.9f);

        gamePlayView.HideAttributeValue();
        gamePlayView.StopHighlight();
        gamePlayView.ShowAllCards(false);

        yield return new WaitForSeconds(1f);
        gamePlayView.GetCardsFormDecks(false, Constants.DISTRIBUTION_ANIMATION);
        yield return new WaitForSeconds(0.9f);


        // Example: with 3 active players and the current one at index 2, nextTurnIndex wraps to 0;
        // at index 1 it becomes 2; if the current player is not in the list, IndexOf gives -1 and
        // the increment gives 0.
        List<PlayerWithCard> avilablePlayers = GameManager.instance.players.Where(x => x.IsPlayerActive == true).ToList();
        int nextTurnIndex = 0;
        int prevTurnIndex = avilablePlayers.IndexOf(GameManager.instance.CurrentActivePlayer);
        if (prevTurnIndex < avilablePlayers.Count - 1)
        {
            nextTurnIndex = ++prevTurnIndex;
        }
        else
        {
            nextTurnIndex = 0;
        }
        if (Network.isServer) GameManager.instance.SetWinnerCurrentPlayer(avilablePlayers[nextTurnIndex]); // clients get the next player from the server (OnNextTurn)

        if (GameManager.isGameModeMultiPlayer)
        {
            if (Network.isServer)
            {
                NextTurnRpcCallToOthers(GameManager.instance.currentTrunIndex, GameManager.instance.winner);
            }
        }

    }
    #endregion

    internal void NextTurnRpcCallToOthers(int index,PlayerWithCard currentPlayer)
    {
        // On a client nothing is sent and an error is logged.
        if (Network.isServer)
        {
            MultiPlayerManager.instance.GetComponent<GamePlayRpc>().RpcToOtherForNextTurn(index, currentPlayer);
        }
        else
        {
            Debug.LogError("Client call server RPC");
        }
    }

    #endregion
}

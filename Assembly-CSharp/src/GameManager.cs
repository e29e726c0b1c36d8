using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Runs one match: the players and their decks, the first turn drawn at random, a card per round
/// for everyone, the round winner moving next, and the result once every card is played. The
/// game screen, the comparator and the AI follow its static events.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager instance;

    public delegate void OnGameInitialize(GameConfig config);
    public static event OnGameInitialize onGameInitialize;

    public delegate void OnPlayersRandomTurnSet(List<PlayerWithCard> playersWithData);
    public static event OnPlayersRandomTurnSet onPlayersRandomTurnSet;

    public delegate void OnDistrubuteCardsAnimationStart(float time);
    public static event OnDistrubuteCardsAnimationStart onDistrubuteCardsAnimationStart;

    public delegate void OnCardDataSet(List<PlayerWithCard> playersWithData);
    public static event OnCardDataSet onCardDataSet;

    public delegate void OnGameStart();
    public static event OnGameStart onGameStart;

    public delegate void OnTurnChange(PlayerWithCard currentPlayer, float time);
    public static event OnTurnChange onTurnChange;

    public delegate void OnWinnerCalculationDone(PlayerWithCard currentPlayer);
    public static event OnWinnerCalculationDone onWinnerCalculationDone;

    public delegate void OnGameOver(GameResult result);
    public static event OnGameOver onGameOver;

    public delegate void OnGameReset();
    public static event OnGameReset onGameReset;

    public static bool isGameRunning;
    public static bool isGameModeMultiPlayer;

    public GameConfig gameConfig;
    public List<PlayerWithCard> players;
    public int currentTrunIndex;
    public PlayerWithCard winner;
    public Player YourProfile;
    /// <summary>
    /// Cards taken from the others in the rounds you won, and your cards lost in the rounds you
    /// did not, in a multiplayer match; CardDatabase applies them when the match is left.
    /// </summary>
    public List<CricketPlayer> winCardsOnMultiplayerGame;
    public List<CricketPlayer> LooseCardsOnMultiplayerGame;
    public bool isFilterMenuOn;

    [Space(10)]
    public AIManager aiManager;
    public SinglePlayerRandomTurnAnimationView randomTurnAnimationView;
    /// <summary>
    /// Indexed by MatchType.
    /// </summary>
    public Sprite[] cardBackSideSprite;
    /// <summary>
    /// Indexed by CardType.
    /// </summary>
    public CardColorThemeProperty[] cardColorThemeProperty;
    public Sprite defaultProfilePicture;

    const float distributeCardsTime = 1f;
    /// <summary>
    /// Set by the round's first result; a further stat tap before the next turn settles nothing.
    /// </summary>
    bool isRoundSettled;

    public PlayerWithCard CurrentActivePlayer { get; private set; }

    #region RAISE EVENTS

    private void RaisOnGameInitialize(GameConfig config)
    {
        if (onGameInitialize != null)
        {
            onGameInitialize(config);
        }
    }

    private void RaisOnPlayersRandomTurnSet(List<PlayerWithCard> playersWithData)
    {
        if (onPlayersRandomTurnSet != null)
        {
            onPlayersRandomTurnSet(playersWithData);
        }
    }

    private void RaisOnDistrubuteCardsAnimationStart(float time)
    {
        if (onDistrubuteCardsAnimationStart != null)
        {
            onDistrubuteCardsAnimationStart(time);
        }
    }

    private void RaisOnCardDataSet(List<PlayerWithCard> playersWithData)
    {
        if (onCardDataSet != null)
        {
            onCardDataSet(playersWithData);
        }
    }

    private void RaisOnGameStart()
    {
        if (onGameStart != null)
        {
            onGameStart();
        }
    }

    private void RaisOnTurnChange(PlayerWithCard currentPlayer, float time)
    {
        if (onTurnChange != null)
        {
            onTurnChange(currentPlayer, time);
        }
    }

    private void RaisOnWinnerCalculationDone(PlayerWithCard currentPlayer)
    {
        if (onWinnerCalculationDone != null)
        {
            onWinnerCalculationDone(currentPlayer);
        }
    }

    private void RaisOnGameOver(GameResult result)
    {
        if (onGameOver != null)
        {
            onGameOver(result);
        }
    }

    private void RaisOnGameReset()
    {
        if (onGameReset != null)
        {
            onGameReset();
        }
    }

    #endregion

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Starts a match with the config. In a game against the computer the players are made here;
    /// in a multiplayer match they must already be in players, in turn order, with YourProfile
    /// among them.
    /// </summary>
    public void StartGameThread(GameConfig config)
    {
        StartCoroutine(GameThread(config));
    }

    IEnumerator GameThread(GameConfig config)
    {
        gameConfig = config;
        isGameModeMultiPlayer = gameConfig.gameMode == GameMode.Multiplayer;
        isGameRunning = true;
        currentTrunIndex = 0;
        if (!isGameModeMultiPlayer)
        {
            SetPlayersForSinglePlayer();
        }
        Debug.Log("Game start : " + gameConfig.matchType + ", " + gameConfig.numberOfCards + " cards, bet " + gameConfig.betValue + ", players " + string.Join(", ", players.Select(x => x.player.playerName).ToArray()));
        RaisOnGameInitialize(gameConfig);

        // The first player is drawn before anything is dealt, and everyone sees the draw. In a
        // multiplayer match the server has drawn the turn order already: the first in it leads.
        PlayerWithCard firstPlayer = isGameModeMultiPlayer ? players[0] : players.Random();
        randomTurnAnimationView.SetView(players);
        yield return StartCoroutine(randomTurnAnimationView.Showing(0.5f));
        yield return StartCoroutine(randomTurnAnimationView.ShowRandomTurnAnimation(1f, firstPlayer.player.uniqueId));
        yield return new WaitForSeconds(0.5f);
        randomTurnAnimationView.HideAnim();
        SetWinnerCurrentPlayer(firstPlayer);
        Debug.Log("First turn : " + firstPlayer.player.playerName);

        RaisOnPlayersRandomTurnSet(players);
        yield return StartCoroutine(DistributeCards());
        RaisOnGameStart();
        ChangeTurn();
    }

    /// <summary>
    /// You sit first, with numberOfCards cards of the match type drawn from your deck; each
    /// computer player gets as many drawn from all cards of that type.
    /// </summary>
    void SetPlayersForSinglePlayer()
    {
        List<CricketPlayer> myDeck = gameConfig.matchType == MatchType.IPL ? CardDatabase.instance.MyDeckCardsForIPL : CardDatabase.instance.MyDeckCardsForODI;
        List<CricketPlayer> allCards = GameData.Instance.allCards.Where(x => x.matchType == gameConfig.matchType).ToList();

        YourProfile = new Player() { uniqueId = Guid.NewGuid().ToString(), playerName = CardDatabase.instance.Name, picture = defaultProfilePicture };
        players = new List<PlayerWithCard>();
        players.Add(new PlayerWithCard() { player = YourProfile, myDeck = RandomCards(myDeck, gameConfig.numberOfCards) });
        for (int i = 1; i < gameConfig.numberOfPlayers; i++)
        {
            players.Add(new PlayerWithCard() { player = Player.RandomPlayer(), myDeck = RandomCards(allCards, gameConfig.numberOfCards) });
        }
        aiManager.SetAiPlayers(players.Skip(1).ToList());
    }

    List<CricketPlayer> RandomCards(List<CricketPlayer> cards, int count)
    {
        return cards.OrderBy(x => UnityEngine.Random.value).Take(count).ToList();
    }

    /// <summary>
    /// Deals everyone's card of the current turn index.
    /// </summary>
    IEnumerator DistributeCards()
    {
        RaisOnDistrubuteCardsAnimationStart(distributeCardsTime);
        yield return new WaitForSeconds(distributeCardsTime + 0.1f);

        foreach (PlayerWithCard playerWithCard in players)
        {
            playerWithCard.SetSequenceActiveCard(currentTrunIndex);
        }
        RaisOnCardDataSet(players);
    }

    void ChangeTurn()
    {
        isRoundSettled = false;
        Debug.Log("Round " + (currentTrunIndex + 1) + " of " + gameConfig.numberOfCards + " : " + CurrentActivePlayer.player.playerName + " to choose");
        RaisOnTurnChange(CurrentActivePlayer, Constants.CURRENT_PLAYER_CARD_ZOOM);
    }

    /// <summary>
    /// The round winner moves next.
    /// </summary>
    public void NextTurn(int index)
    {
        StartCoroutine(NextTurnThread(index, winner));
    }

    /// <summary>
    /// The server names the player who moves next, so every peer agrees on the turn.
    /// </summary>
    public void NextTurnForMultiPlayer(int index, PlayerWithCard currentPlayer)
    {
        StartCoroutine(NextTurnThread(index, currentPlayer));
    }

    IEnumerator NextTurnThread(int index, PlayerWithCard currentPlayer)
    {
        currentTrunIndex = index;
        SetWinnerCurrentPlayer(currentPlayer);
        yield return StartCoroutine(DistributeCards());
        ChangeTurn();
    }

    /// <summary>
    /// The given player becomes the winner and the player whose turn it is.
    /// </summary>
    public void SetWinnerCurrentPlayer(PlayerWithCard player)
    {
        winner = player;
        CurrentActivePlayer = player;
    }

    /// <summary>
    /// Called by the comparator with the round's winner.
    /// </summary>
    public void OnComparasionDone(PlayerWithCard winner)
    {
        if (isRoundSettled)
        {
            return;
        }
        isRoundSettled = true;
        this.winner = winner;
        winner.numberOfRoundWins += 1;
        Debug.Log("Round " + (currentTrunIndex + 1) + " winner : " + winner.player.playerName + " (" + winner.currentActiveCard.Name + "), rounds won " + winner.numberOfRoundWins);

        if (isGameModeMultiPlayer)
        {
            if (winner.player == YourProfile)
            {
                winCardsOnMultiplayerGame.AddRange(players.Where(x => x.IsPlayerActive && x != winner).Select(x => x.currentActiveCard.Data));
            }
            else
            {
                LooseCardsOnMultiplayerGame.Add(YourProfileWithCard().currentActiveCard.Data);
            }
        }

        RaisOnWinnerCalculationDone(winner);
    }

    /// <summary>
    /// Every player still in the match with the most rounds is in the result: one for a win,
    /// several for a tie.
    /// </summary>
    public void OnGameResultGenerate()
    {
        isGameRunning = false;
        List<PlayerWithCard> inGame = players.Where(x => x.IsPlayerActive).ToList();
        int mostRounds = inGame.Max(x => x.numberOfRoundWins);
        Player[] winners = inGame.Where(x => x.numberOfRoundWins == mostRounds).Select(x => x.player).ToArray();
        Debug.Log("Game over : " + string.Join(", ", players.Select(x => x.player.playerName + " " + x.numberOfRoundWins).ToArray()) + (winners.Length > 1 ? " (tie)" : string.Empty));
        RaisOnGameOver(new GameResult(gameConfig.betValue, winners));
    }

    /// <summary>
    /// Every card has been played once the turn index reaches the number of cards.
    /// </summary>
    public bool IsGameOver()
    {
        return currentTrunIndex >= gameConfig.numberOfCards;
    }

    public bool IsYourTurn()
    {
        return CurrentActivePlayer.player == YourProfile;
    }

    public bool IsYouAreWinner()
    {
        return winner.player == YourProfile;
    }

    public PlayerWithCard YourProfileWithCard()
    {
        return FindSpecificPlayer(YourProfile);
    }

    public PlayerWithCard FindSpecificPlayer(Player player)
    {
        return players.First(x => x.player == player);
    }

    /// <summary>
    /// Ends the match: its pending steps stop, and the players, turn and won or lost cards are
    /// cleared. The config is kept, so the same match can start again.
    /// </summary>
    public void ResetAllData()
    {
        StopAllCoroutines();
        isGameRunning = false;
        currentTrunIndex = 0;
        players = new List<PlayerWithCard>();
        winCardsOnMultiplayerGame.Clear();
        LooseCardsOnMultiplayerGame.Clear();
        RaisOnGameReset();
    }
}

using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// A match against the computer: a whole game through the screens, then the rules it rests on
/// (the comparator's ties, the last card, the result and the coins), each played on the table.
/// </summary>
public class MatchTests
{
    const int Stake = 100;

    static void FillDeck(MatchType matchType, int count)
    {
        foreach (CricketPlayer card in GameData.Instance.allCards.Where(c => c.matchType == matchType).Take(count))
        {
            CardDatabase.instance.MyCards.Add(card);
            CardDatabase.instance.AddCardToMyDeck(card, matchType);
        }
    }

    static bool IsRowPressable(GameManager game, string stat)
    {
        Button row = game.YourProfile.view.dataLayoutGameObject.transform.Find(stat).GetComponent<Button>();
        return row.IsActive() && row.IsInteractable();
    }

    static string Row(GameManager game, string stat)
    {
        return "click " + game.YourProfile.playerName + "/CardData/" + stat;
    }

    [Fact]
    public void PlaysAWholeMatchFromTheModePanelToTheResultAndHome()
    {
        TestGame.Start();
        FillDeck(MatchType.ODI, 5);
        int coins = CardDatabase.instance.Coins;
        GameManager game = GameManager.instance;
        int rounds = 0, roundsAtGameOver = -1;
        PlayerWithCard turn = null;
        GameManager.OnWinnerCalculationDone onRound = winner => rounds++;
        GameManager.OnTurnChange onTurn = (player, time) => turn = player;
        GameManager.OnGameOver onOver = result => roundsAtGameOver = rounds;
        GameManager.onWinnerCalculationDone += onRound;
        GameManager.onTurnChange += onTurn;
        GameManager.onGameOver += onOver;
        try
        {
            TestGame.Do("click PlayButton");
            TestGame.Do("wait 4");
            TestGame.Do("click SinglePlayerButton");
            TestGame.Do("click NextButton");
            // Your turns: Runs, once your card is open; the computer's turns play themselves.
            for (int frame = 0; frame < 30 * 300 && roundsAtGameOver < 0; frame++)
            {
                if ((object)turn != null && turn.player == game.YourProfile && IsRowPressable(game, "Runs"))
                {
                    turn = null;
                    TestGame.Do(Row(game, "Runs"));
                }
                Engine.Step(Host.FrameStep);
            }
            Engine.Run(5f);
        }
        finally
        {
            GameManager.onWinnerCalculationDone -= onRound;
            GameManager.onTurnChange -= onTurn;
            GameManager.onGameOver -= onOver;
        }

        Assert.Equal(5, roundsAtGameOver);
        Assert.Equal(5, game.players.Sum(p => p.numberOfRoundWins));
        for (int round = 1; round <= 5; round++)
            Assert.Contains(TestGame.Log, line => line.StartsWith("Round " + round + " winner : "));
        bool youWon = game.players[0].numberOfRoundWins > game.players[1].numberOfRoundWins;
        Assert.Equal(youWon ? "VICTORY" : "GAME LOST", TestGame.Find<Text>("Panel-Over(Clone)/Window/Title").text);
        Assert.Equal(coins + (youWon ? (int)(Stake * 2 * 0.9f) : -Stake), CardDatabase.instance.Coins);

        TestGame.Do("click HomeButton");
        TestGame.Do("wait 4");
        Assert.NotNull(TestGame.Find<Button>("PlayButton"));
        Assert.False(GameManager.isGameRunning);
    }

    /// <summary>
    /// With fewer coins than the first room's stake, the mode panel shows no NEXT for it.
    /// </summary>
    [Fact]
    public void TheFirstRoomDoesNotStartWithoutItsStake()
    {
        TestGame.Start();
        FillDeck(MatchType.ODI, 5);
        CardDatabase.instance.Coins = Stake - 20;
        TestGame.Do("click PlayButton");
        TestGame.Do("wait 4");
        TestGame.Do("click SinglePlayerButton");

        Assert.Null(GameObject.Find("NextButton"));
    }

    /// <summary>
    /// A 5-card ODI match with you playing first; it stops once your card is open.
    /// </summary>
    static GameManager StartOnYourTurn(int numberOfPlayers)
    {
        TestGame.Start();
        FillDeck(MatchType.ODI, 5);
        GameManager game = GameManager.instance;
        GameManager.OnPlayersRandomTurnSet youFirst = players => game.SetWinnerCurrentPlayer(game.YourProfileWithCard());
        GameManager.onPlayersRandomTurnSet += youFirst;
        try
        {
            game.StartGameThread(new GameConfig(BetType.Bet, Stake, GameDifficultyMode.Easy, GameMode.PlayWithAI, MatchType.ODI, 5) { numberOfPlayers = numberOfPlayers });
            for (int frame = 0; frame < 30 * 10 && !(game.players.Count > 0 && game.YourProfile.view != null && IsRowPressable(game, "Matches")); frame++)
                Engine.Step(Host.FrameStep);
        }
        finally
        {
            GameManager.onPlayersRandomTurnSet -= youFirst;
        }
        return game;
    }

    /// <summary>
    /// Home on the pause panel while a round is being revealed ends the match there: no further
    /// round follows on the table that was cleared.
    /// </summary>
    [Fact]
    public void HomeFromThePausePanelMidRoundEndsTheMatch()
    {
        GameManager game = StartOnYourTurn(2);
        TestGame.Do(Row(game, "Runs"));
        TestGame.Do("send Panel_-_GamePlay OnSettingClick");
        TestGame.Do("wait 1");
        int logged = TestGame.Log.Count;
        TestGame.Do("click HomeButton");
        TestGame.Do("wait 15");

        Assert.DoesNotContain(TestGame.Log.Skip(logged), line => line.StartsWith("Round") || line.Contains("Exception"));
        Assert.False(GameManager.isGameRunning);
    }

    static CricketPlayer Card(string stat, string value)
    {
        CricketPlayer card = new CricketPlayer { uniqueId = Guid.NewGuid().ToString(), firstName = stat, lastName = value, teamId = "IND", matchType = MatchType.ODI };
        switch (stat)
        {
            case "Matches": card.matches = int.Parse(value); break;
            case "BowlingAverage": card.bowlingAverage = float.Parse(value); break;
            case "Economy": card.economy = float.Parse(value); break;
            case "BestBowling": card.bestBowling = new BestBowling(int.Parse(value.Split('/')[1]), int.Parse(value.Split('/')[0])); break;
        }
        return card;
    }

    /// <summary>
    /// You (seat 0) choose; the values are the three players' cards. A tie you are in is yours, a
    /// tie you are not in goes to one of the tied players.
    /// </summary>
    [Theory]
    [InlineData("Matches", "80 80 60", "0")]
    [InlineData("Matches", "60 80 80", "1 2")]
    [InlineData("BowlingAverage", "0 31.2 24.5", "2")]
    [InlineData("Economy", "5.1 0 4.2", "2")]
    [InlineData("BestBowling", "4/10 5/30 5/25", "2")]
    [InlineData("BestBowling", "5/25 5/25 3/10", "0")]
    public void ComparatorSettlesTheRoundByItsTieRules(string stat, string values, string winners)
    {
        GameManager game = StartOnYourTurn(3);
        string[] cards = values.Split(' ');
        for (int i = 0; i < 3; i++)
            game.players[i].currentActiveCard = new CardDataWithProperty(Card(stat, cards[i]));
        PlayerWithCard winner = null;
        GameManager.OnWinnerCalculationDone onRound = player => winner = player;
        GameManager.onWinnerCalculationDone += onRound;
        try
        {
            TestGame.Do(Row(game, stat));
        }
        finally
        {
            GameManager.onWinnerCalculationDone -= onRound;
        }

        Assert.Contains(game.players.IndexOf(winner).ToString(), winners.Split(' '));
        Assert.Equal(1, winner.numberOfRoundWins);
    }

    /// <summary>
    /// The last card's round (you with 90 matches or 10 against 50) ends the match; the result
    /// screen settles the stake: 90% of the pot for a win, half of it for a tie, the stake lost.
    /// </summary>
    [Theory]
    [InlineData(2, 2, "90", "VICTORY", 180)]
    [InlineData(2, 1, "10", "GAME TIE", 100)]
    [InlineData(1, 2, "10", "GAME LOST", -100)]
    public void LastCardEndsTheMatchAndTheResultSettlesTheCoins(int yourRounds, int computerRounds, string yourMatches, string title, int coinChange)
    {
        GameManager game = StartOnYourTurn(2);
        int coins = CardDatabase.instance.Coins;
        game.currentTrunIndex = 4;
        game.players[0].numberOfRoundWins = yourRounds;
        game.players[1].numberOfRoundWins = computerRounds;
        game.players[0].currentActiveCard = new CardDataWithProperty(Card("Matches", yourMatches));
        game.players[1].currentActiveCard = new CardDataWithProperty(Card("Matches", "50"));
        GameResult result = null;
        GameManager.OnGameOver onOver = r => result = r;
        GameManager.onGameOver += onOver;
        try
        {
            TestGame.Do(Row(game, "Matches"));
            Engine.Run(12f);
        }
        finally
        {
            GameManager.onGameOver -= onOver;
        }

        Assert.True(game.IsGameOver());
        Assert.Equal(title == "GAME TIE" ? 2 : 1, result.players.Length);
        Assert.Equal(title, TestGame.Find<Text>("Panel-Over(Clone)/Window/Title").text);
        Assert.Equal(coins + coinChange, CardDatabase.instance.Coins);
    }

    /// <summary>
    /// The first stat tap settles the last round; further taps on the face-up cards in the reveal
    /// count, end and pay nothing more.
    /// </summary>
    [Fact]
    public void ASecondTapInTheRevealSettlesNothing()
    {
        GameManager game = StartOnYourTurn(2);
        int coins = CardDatabase.instance.Coins;
        game.currentTrunIndex = 4;
        game.players[0].currentActiveCard = new CardDataWithProperty(Card("Matches", "90"));
        game.players[1].currentActiveCard = new CardDataWithProperty(Card("Matches", "50"));
        TestGame.Do(Row(game, "Matches"));
        TestGame.Do("wait 1.5");
        TestGame.Do(Row(game, "HighScore"));
        TestGame.Do("click " + game.players[1].player.playerName + "/CardData/Runs");
        Engine.Run(12f);

        Assert.Equal(new[] { 1, 0 }, game.players.Select(p => p.numberOfRoundWins));
        Assert.Single(TestGame.Log, line => line.StartsWith("Round 5 winner"));
        Assert.Single(UnityEngine.Object.FindObjectsOfType<GameOverView>());
        Assert.Equal(coins + 180, CardDatabase.instance.Coins);
    }
}

/*
 * Builds one player per entry of bb, each holding a card whose economy value comes from bb. On the
 * S key it copies bb into those cards again, sets currentPlayer from currentPlayerIndex and runs
 * the economy comparison. The CompareIt overloads are chosen by the type of their first argument,
 * and each finds the winner for one card property. Each one logs the winning value and the
 * winner's index in the list. When every value is the same, currentPlayer is logged as the winner.
 * A tie that includes currentPlayer goes to currentPlayer, and any other tie goes to a random pick
 * among the tied players.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Logger = LoggerDLL.Logger;

public class TempTest : MonoBehaviour {
    public int currentPlayerIndex;
    /// <summary>
    /// Filled once in Start with one entry per bb element. Update indexes it with bb's indexes, so
    /// the two lengths have to match.
    /// </summary>
    private List<PlayerWithCard> players = new List<PlayerWithCard>();
    public PlayerWithCard currentPlayer;
    public float[] bb;
    // Use this for initialization
    void Start () {
        // Each player gets a random Player and a card where only the economy value is set here.
        for (int i = 0; i < bb.Length; i++)
        {
            players.Add(new PlayerWithCard()
            {
                player = Player.RandomPlayer(),
                currentActiveCard = new CardDataWithProperty()
                {
                    economy = new EconomyProperty { value = bb[i] }
                },
            }
            );
        }
       
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.S))
        {
            for (int i = 0; i < bb.Length; i++)
            {
                // Copying bb again on each key press lets edits to the array take effect without
                // rebuilding the players.
                players[i].currentActiveCard.economy.value = bb[i];
            }
            // currentPlayer has to be set before CompareIt runs, since the comparison uses it for
            // the all-same case and for ties.
            currentPlayer = players[currentPlayerIndex];

            // A new EconomyProperty only selects the economy overload; its contents are not read.
            CompareIt(new EconomyProperty(), players[0].currentActiveCard, players);
        }
	}

    /// <summary>
    /// The highest matches value wins. Example: values 3, 5, 5 with currentPlayer at index 2 put
    /// indexes 1 and 2 in first, and index 2 is logged.
    /// </summary>
    private void CompareIt(MatchsProperty matchs, CardDataWithProperty data, List<PlayerWithCard> playersToCompare)
    {
        int matchValue = playersToCompare.First().currentActiveCard.matches.value;
        var areAllSame = playersToCompare.All(x => x.currentActiveCard.matches.value == matchValue);
        if (areAllSame)
        {
            Logger.Log("All Same Current Player winner");
            Logger.Log(currentPlayer.currentActiveCard.matches.value + "Player :" + playersToCompare.IndexOf(currentPlayer));
            return;
        }
        // Max is worked out again for each element inside Where. The list holds every player that
        // shares the top value.
        List<PlayerWithCard> first = playersToCompare.Where(f => f.currentActiveCard.matches.value == playersToCompare.Max(p => p.currentActiveCard.matches.value)).ToList();
        if (first.Count > 1)
        {
            if (first.Any(h => h == currentPlayer))
            {
                Logger.Log(currentPlayer.currentActiveCard.matches.value + "Player :" + playersToCompare.IndexOf(currentPlayer));
                return;
            }
            else
            {
                var f = first.Random();
                Logger.Log(f.currentActiveCard.matches.value + "Player Random :" + playersToCompare.IndexOf(f));
            }
        }
        else
        {
            Logger.Log(first[0].currentActiveCard.matches.value + "Player :" + playersToCompare.IndexOf(first[0]));
        }
    }

    /// <summary>
    /// The lowest nonzero economy value wins. Values 0, 4.5 and 6 pick index 1, because zeros are
    /// left out of the Min.
    /// </summary>
    private void CompareIt(EconomyProperty economy, CardDataWithProperty data, List<PlayerWithCard> playersToCompare)
    {
        float economyValue = playersToCompare.First().currentActiveCard.economy.value;
        var areAllSame = playersToCompare.All(x => x.currentActiveCard.economy.value == economyValue);
        if (areAllSame)
        {
            Logger.Log("All Same Current Player winner");
            Logger.Log(currentPlayer.currentActiveCard.economy.value + "Player :" + playersToCompare.IndexOf(currentPlayer));
            return;
        }

        bool available = playersToCompare.Any(c => c.currentActiveCard.economy.value != 0);
        if (available)
        {
            // Min is taken only over nonzero values, so a player with zero never matches it and is
            // never chosen.
            List<PlayerWithCard> first = playersToCompare.Where(f => f.currentActiveCard.economy.value == playersToCompare.Where(v => v.currentActiveCard.economy.value != 0).Min(p => p.currentActiveCard.economy.value)).ToList();
            if (first.Count > 1)
            {
                if (first.Any(h => h == currentPlayer))
                {
                    Logger.Log(currentPlayer.currentActiveCard.economy.value + "Player :" + playersToCompare.IndexOf(currentPlayer));
                    return;
                }
                else
                {
                    var f = first.Random();
                    Logger.Log(f.currentActiveCard.economy.value + "Player Random :" + playersToCompare.IndexOf(f));
                }
            }
            else
            {
                Logger.Log( first[0].currentActiveCard.economy.value + "Player :" + playersToCompare.IndexOf(first[0]));

            }
        }
        else
        {
            Logger.Log("error");
        }
    }
    /// <summary>
    /// The most wickets wins, and a tie is broken by the fewest runs before falling back to
    /// currentPlayer or a random pick. Example: (3 wickets, 20 runs), (3, 15), (1, 5) gives index
    /// 1.
    /// </summary>
    private void CompareIt(BestBowlingProperty bestBowling, CardDataWithProperty data, List<PlayerWithCard> playersToCompare)
    {
        List<PlayerWithCard> resultCards;
        BestBowling bestBowlingValue = playersToCompare.First().currentActiveCard.bestBowling.value;
        var areAllSame = playersToCompare.All(x => x.currentActiveCard.bestBowling.value == bestBowlingValue);
        if (areAllSame)
        {
            Logger.Log("All Same Current Player winner");
            Logger.Log(currentPlayer.currentActiveCard.bestBowling.value + "Player :" + playersToCompare.IndexOf(currentPlayer));
            return;
        }

        bool available = playersToCompare.Any(c => c.currentActiveCard.bestBowling.value.wickets != 0);
        if (available)
        {
            // resultCards holds every player with the top wicket count. Only when more than one
            // shares that count are runs compared.
            resultCards = playersToCompare.Where(f => f.currentActiveCard.bestBowling.value.wickets == playersToCompare.Max(p => p.currentActiveCard.bestBowling.value.wickets)).ToList();
            if (resultCards.Count > 1)
            {
                List<PlayerWithCard> first = resultCards.Where(f => f.currentActiveCard.bestBowling.value.runs == resultCards.Min(p => p.currentActiveCard.bestBowling.value.runs)).ToList();
                if (first.Count > 1)
                {
                    if (first.Any(h => h == currentPlayer))
                    {
                        Logger.Log(currentPlayer.currentActiveCard.bestBowling.value + "Player :" + playersToCompare.IndexOf(currentPlayer));
                        return;
                    }
                    else
                    {
                        var f = first.Random();
                        Logger.Log(f.currentActiveCard.bestBowling.value + "Player Random :" + playersToCompare.IndexOf(f));
                    }
                }
                else
                {
                    Logger.Log(first[0].currentActiveCard.bestBowling.value + "Player :" + playersToCompare.IndexOf(first[0]));

                }
            }
            else
            {
                Logger.Log(resultCards[0].currentActiveCard.bestBowling.value + "Player :" + playersToCompare.IndexOf(resultCards[0]));
            }
        }
        else
        {
            areAllSame = playersToCompare.All(c => c.currentActiveCard.bestBowling.value.wickets == 0);
            if (areAllSame)
            {
                // With no wickets anywhere, the lowest nonzero runs wins. Runs of 0, 12 and 8 pick
                // index 2.
                resultCards = playersToCompare.Where(f => f.currentActiveCard.bestBowling.value.runs == playersToCompare.Where(v => v.currentActiveCard.bestBowling.value.runs != 0).Min(p => p.currentActiveCard.bestBowling.value.runs)).ToList();
                if (resultCards.Count > 1)
                {
                    if (resultCards.Any(h => h == currentPlayer))
                    {
                        Logger.Log(currentPlayer.currentActiveCard.bestBowling.value + "Player :" + playersToCompare.IndexOf(currentPlayer));
                        return;
                    }
                    else
                    {
                        var f = resultCards.Random();
                        Logger.Log(f.currentActiveCard.bestBowling.value + "Player Random :" + playersToCompare.IndexOf(f));
                    }
                }
                else
                {
                    Logger.Log(resultCards[0].currentActiveCard.bestBowling.value + "Player :" + playersToCompare.IndexOf(resultCards[0]));

                }
            }
            else
            {
                Logger.Log("error");
            }
        }
    }
}

/*
 * Decides which player wins a round when a card property is clicked, by comparing that property
 * across every player's active card. A click from a card view reaches a private handler, which
 * passes the stored player list to the matching comparison method. Each comparison first tells
 * every player's view which property was picked, then sets the winner field and hands it to the
 * game manager. Batting-style properties go to the highest value; bowling average and economy go
 * to the lowest non-zero value; best bowling uses wickets first, then runs. The player list comes
 * from the game manager's turn-set event, so that event must fire before any click is handled.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Logger = LoggerDLL.Logger;

public class CardPropertyComparator : MonoBehaviour {

	/// <summary>
	/// Each delegate takes the clicked property plus the card data it came from, the same shape as
	/// the card-view events this component subscribes to in OnEnable.
	/// </summary>
	public static event OnMatchsPropertyClicked onMatchsPropertyClicked;
	public delegate void OnMatchsPropertyClicked(MatchsProperty property, CardDataWithProperty data);

	public static event OnInningPropertyClicked onInningPropertyClicked;
	public delegate void OnInningPropertyClicked(InningsProperty property, CardDataWithProperty data);

	public static event OnRunPropertyClicked onRunPropertyClicked;
	public delegate void OnRunPropertyClicked(RunsProperty property, CardDataWithProperty data);

	public static event OnAveragePropertyClicked onAveragePropertyClicked;
	public delegate void OnAveragePropertyClicked(AverageProperty property, CardDataWithProperty data);

	public static event OnStrikeRatePropertyClicked onStrikeRatePropertyClicked;
	public delegate void OnStrikeRatePropertyClicked(StrikeRateProperty property, CardDataWithProperty data);

	public static event OnHighScorePropertyClicked onHighScorePropertyClicked;
	public delegate void OnHighScorePropertyClicked(HighScoreProperty property, CardDataWithProperty data);



	public static event OnWicketsPropertyClicked onWicketsPropertyClicked;
	public delegate void OnWicketsPropertyClicked(WicketsProperty property , CardDataWithProperty data);

	public static event OnTotal100sPropertyClicked onTotal100sPropertyClicked;
	public delegate void OnTotal100sPropertyClicked(Total100sProperty property, CardDataWithProperty data);

	public static event OnTotal50sPropertyClicked onTotal50sPropertyClicked;
	public delegate void OnTotal50sPropertyClicked(Total50sProperty property, CardDataWithProperty data);

	public static event OnBestBowlingPropertyClicked onBestBowlingPropertyClicked;
	public delegate void OnBestBowlingPropertyClicked(BestBowlingProperty property, CardDataWithProperty data);

	public static event OnBowlingAveragePropertyClicked onBowlingAveragePropertyClicked;
	public delegate void OnBowlingAveragePropertyClicked(BowlingAverageProperty property , CardDataWithProperty data);

	public static event OnEconomyPropertyClicked onEconomyPropertyClicked;
	public delegate void OnEconomyPropertyClicked(EconomyProperty property , CardDataWithProperty data);



	/// <summary>
	/// Assigned only in GameManager_onPlayersRandomTurnSet, and every click handler passes it
	/// straight to CompareIt. It must be set before the first click, because IsCardsSame calls
	/// First() on it. The reference is stored as given, so later changes the owner makes to that
	/// list are seen here.
	/// </summary>
	internal List<PlayerWithCard> players;
	/// <summary>
	/// Shared result slot: each CompareIt overload writes it before calling OnComparasionDone,
	/// which reads it and forwards it to the game manager.
	/// </summary>
	PlayerWithCard winner;
	MatchType matchType;

	/// <summary>
	/// Subscribes to static events. Static events keep a reference to this component, so each +=
	/// here needs the matching -= in OnDisable, or a disabled or destroyed comparator would still
	/// receive clicks.
	/// </summary>
	private void OnEnable()
	{
		CardView.onMatchsPropertyClicked += CardView_onMatchsPropertyClicked;
		CardView.onAveragePropertyClicked += CardView_onAveragePropertyClicked;
		CardView.onRunPropertyClicked += CardView_onRunPropertyClicked;
		CardView.onStrikeRatePropertyClicked += CardView_onStrikeRatePropertyClicked;
		CardView.onHighScorePropertyClicked += CardView_onHighScorePropertyClicked;
		CardView.onWicketsPropertyClicked += CardView_onWicketsPropertyClicked;
		CardView.onTotal100sPropertyClicked += CardView_onTotal100sPropertyClicked;
		CardView.onTotal50sPropertyClicked += CardView_onTotal50sPropertyClicked;
		CardView.onBowlingAveragePropertyClicked += CardView_onBowlingAveragePropertyClicked;
		CardView.onEconomyPropertyClicked += CardView_onEconomyPropertyClicked;
		CardView.onBestBowlingPropertyClicked += CardView_onBestBowlingPropertyClicked;





		// This is the only way the players list gets filled. Without it every click handler would
		// pass a null list into CompareIt.
		GameManager.onPlayersRandomTurnSet += GameManager_onPlayersRandomTurnSet;
	}

	/// <summary>
	/// Mirrors OnEnable one to one, so repeated enable and disable cycles never leave duplicate
	/// handlers that would run a comparison twice per click.
	/// </summary>
	private void OnDisable()
	{
		CardView.onMatchsPropertyClicked -= CardView_onMatchsPropertyClicked;
		CardView.onAveragePropertyClicked -= CardView_onAveragePropertyClicked;
		CardView.onRunPropertyClicked -= CardView_onRunPropertyClicked;
		CardView.onStrikeRatePropertyClicked -= CardView_onStrikeRatePropertyClicked;
		CardView.onHighScorePropertyClicked -= CardView_onHighScorePropertyClicked;
		CardView.onWicketsPropertyClicked -= CardView_onWicketsPropertyClicked;
		CardView.onTotal100sPropertyClicked -= CardView_onTotal100sPropertyClicked;
		CardView.onTotal50sPropertyClicked -= CardView_onTotal50sPropertyClicked;
		CardView.onBowlingAveragePropertyClicked -= CardView_onBowlingAveragePropertyClicked;
		CardView.onEconomyPropertyClicked -= CardView_onEconomyPropertyClicked;
		CardView.onBestBowlingPropertyClicked -= CardView_onBestBowlingPropertyClicked;




		GameManager.onPlayersRandomTurnSet -= GameManager_onPlayersRandomTurnSet;
	}
	/// <summary>
	/// Compares only the uniqueId of each player's active card against the first player's. It
	/// returns true when every player holds the same card, and a list of one always matches itself.
	/// The list must not be empty, because First() throws InvalidOperationException on an empty
	/// sequence.
	/// </summary>
	private bool IsCardsSame(List<PlayerWithCard> checkPlayers)
	{
		PlayerWithCard sample = checkPlayers.First();
		return checkPlayers.All(x => x.currentActiveCard.uniqueId.Equals(sample.currentActiveCard.uniqueId));
	}
	/// <summary>
	/// The highest match count wins. Ties that include the current player go to the current player,
	/// and other ties go to a random member of the tied group. The same four-step pattern repeats
	/// in the runs, average, strike-rate, high-score, wickets, 100s and 50s overloads: notify
	/// views, check for identical cards, check for all-equal values, then pick the maximum.
	/// </summary>
	void CompareIt(MatchsProperty match, CardDataWithProperty data, List<PlayerWithCard> playersToCompare)
	{
		Logger.Log("Match");
		// The views are told about the choice before any winner is known, so every card shows the
		// selected property even when the round ends at the identical-card check.
		RaisOnMatchsPropertyClicked(match, data, playersToCompare);

		// Sets the default result up front, so the identical-card exit below reports the current
		// player as winner without assigning anything else.
		winner = GameManager.instance.CurrentActivePlayer;

		if (IsCardsSame(playersToCompare))
		{
			OnComparasionDone();
			return;
		}
		PlayerWithCard currentPlayer = GameManager.instance.CurrentActivePlayer;
		// The first player's value is only a reference point: if everyone matches it, there is no
		// contest and the current player keeps the round.
		int maxMatch = playersToCompare.First().currentActiveCard.matches.value;
		if (playersToCompare.All(x=>x.currentActiveCard.matches.value == maxMatch))
		{
			Logger.Log("All Same Current Player winner "+currentPlayer.currentActiveCard.matches.value);
			winner = currentPlayer;
			OnComparasionDone();
			return;
		}
		// Keeps every player whose value equals the list-wide maximum. For example, with match
		// counts 90, 120 and 120, both players with 120 stay in the list and the tie rule below
		// applies.
		List<PlayerWithCard> max = playersToCompare.Where(f => f.currentActiveCard.matches.value == playersToCompare.Max(p => p.currentActiveCard.matches.value)).ToList();
		if (max.Count > 1)
		{
			// Reference equality against GameManager.instance.CurrentActivePlayer, so the current
			// player wins a tie only when the same PlayerWithCard object is in the list.
			if (max.Any(h => h == currentPlayer))
			{
				Logger.Log(  currentPlayer.currentActiveCard.matches.value  );
				winner = currentPlayer;
				OnComparasionDone();
			}
			else
			{
				// The current player is not in the tied group, so Utility.Random picks one of the
				// tied players from max.
				PlayerWithCard randomPlayerWithCard = Utility.Random(max);
				Logger.Log(randomPlayerWithCard.currentActiveCard.matches.value +"Player Random :" );
				winner = randomPlayerWithCard;
				OnComparasionDone();
			}
		}
		else
		{
			// Exactly one player holds the maximum, so that player wins outright.
			Logger.Log( max[0].currentActiveCard.matches.value  );
			winner = max[0];
			OnComparasionDone();
		}

	}
	/// <summary>
	/// Same flow as the matches comparison, using runs. Example: runs 4500, 6200 and 6200 with the
	/// current player holding 4500. The two 6200 cards tie, the current player is not among them,
	/// so one of the two is picked at random.
	/// </summary>
	void CompareIt(RunsProperty runs, CardDataWithProperty data, List<PlayerWithCard> playersToCompare)
	{
		Logger.Log("Run");
		RaisOnRunPropertyClicked(runs, data, playersToCompare);

		winner = GameManager.instance.CurrentActivePlayer;

		if (IsCardsSame(playersToCompare))
		{
			OnComparasionDone();
			return;
		}
		PlayerWithCard currentPlayer = GameManager.instance.CurrentActivePlayer;
		// An int reference value, so the all-equal test below is an exact integer comparison.
		int maxAll = playersToCompare.First().currentActiveCard.runs.value;
		if (playersToCompare.All(x => x.currentActiveCard.runs.value == maxAll))
		{
			Logger.Log("All Same Current Player winner " + currentPlayer.currentActiveCard.runs.value);
			winner = currentPlayer;
			OnComparasionDone();
			return;
		}
		List<PlayerWithCard> max = playersToCompare.Where(f => f.currentActiveCard.runs.value == playersToCompare.Max(p => p.currentActiveCard.runs.value)).ToList();
		if (max.Count > 1)
		{
			if(max.Any(h=>h == currentPlayer))
			{
				Logger.Log(  currentPlayer.currentActiveCard.runs.value  );
				winner = currentPlayer;
				OnComparasionDone();
			}
			else
			{
				PlayerWithCard randomPlayerWithCard =    Utility.Random(max);
				Logger.Log(  randomPlayerWithCard.currentActiveCard.runs.value+"Player Random :"  );
				winner = randomPlayerWithCard;
				OnComparasionDone();
			}
		}
		else
		{
			Logger.Log( max[0].currentActiveCard.runs.value );
			winner = max[0];
			OnComparasionDone();
		}

	}	
	/// <summary>
	/// Batting average, where higher wins. The values are compared as floats with ==, so 45.50 and
	/// 45.5 count as equal, while two averages that differ only in the last stored bit count as
	/// different and do not tie.
	/// </summary>
	void CompareIt(AverageProperty average, CardDataWithProperty data, List<PlayerWithCard> playersToCompare)
	{
		Logger.Log("average");
		RaisOnAveragePropertyClicked(average, data, playersToCompare);

		winner = GameManager.instance.CurrentActivePlayer;

		if (IsCardsSame(playersToCompare))
		{
			OnComparasionDone();
			return;
		}
		PlayerWithCard currentPlayer = GameManager.instance.CurrentActivePlayer;
		// When every average equals this first value, the round goes to the current player without
		// building the maximum list.
		float maxAll = playersToCompare.First().currentActiveCard.battingAverage.value;
		if (playersToCompare.All(x => x.currentActiveCard.battingAverage.value == maxAll))
		{
			Logger.Log("All Same Current Player winner " + currentPlayer.currentActiveCard.battingAverage.value);
			winner = currentPlayer;
			OnComparasionDone();
			return;
		}
		List<PlayerWithCard> max = playersToCompare.Where(f => f.currentActiveCard.battingAverage.value == playersToCompare.Max(p => p.currentActiveCard.battingAverage.value)).ToList();
		if (max.Count > 1)
		{
			if (max.Any(h => h == currentPlayer))
			{
				Logger.Log(  currentPlayer.currentActiveCard.battingAverage.value  );
				winner = currentPlayer;
				OnComparasionDone();
			}
			else
			{
				PlayerWithCard randomPlayerWithCard =    Utility.Random(max);
				Logger.Log(randomPlayerWithCard.currentActiveCard.battingAverage.value+"Player Random :" );
				winner = randomPlayerWithCard;
				OnComparasionDone();
			}
		}
		else
		{
			Logger.Log( max[0].currentActiveCard.battingAverage.value );
			winner = max[0];
			OnComparasionDone();
		}

	}	
	/// <summary>
	/// Strike rate, where higher wins. The call below uses the method spelled
	/// RaisOnStrikeRatePropertyClickedd, which forwards to each view's strike-rate handler.
	/// </summary>
	void CompareIt(StrikeRateProperty strikeRate, CardDataWithProperty data, List<PlayerWithCard> playersToCompare)
	{
		Logger.Log("strikeRate");
		RaisOnStrikeRatePropertyClickedd(strikeRate, data, playersToCompare);

		winner = GameManager.instance.CurrentActivePlayer;

		if (IsCardsSame(playersToCompare))
		{
			OnComparasionDone();
			return;
		}
		PlayerWithCard currentPlayer = GameManager.instance.CurrentActivePlayer;
		// The comparison reads strikeRrate from the card; that is the field every test in this
		// method uses.
		float maxAll = playersToCompare.First().currentActiveCard.strikeRrate.value;
		if (playersToCompare.All(x => x.currentActiveCard.strikeRrate.value == maxAll))
		{
			Logger.Log("All Same Current Player winner " + currentPlayer.currentActiveCard.runs.value);
			winner = currentPlayer;
			OnComparasionDone();
			return;
		}
		// Example: strike rates 130.5, 142.0 and 128.3 give a one-element list holding the 142.0
		// player, who wins through the else branch.
		List<PlayerWithCard> max = playersToCompare.Where(f => f.currentActiveCard.strikeRrate.value == playersToCompare.Max(p => p.currentActiveCard.strikeRrate.value)).ToList();
		if (max.Count > 1)
		{
			if (max.Any(h => h == currentPlayer))
			{
				Logger.Log(  currentPlayer.currentActiveCard.strikeRrate.value  );
				winner = currentPlayer;
				OnComparasionDone();
			}
			else
			{
				PlayerWithCard randomPlayerWithCard =    Utility.Random(max);
				Logger.Log(randomPlayerWithCard.currentActiveCard.strikeRrate.value+"Player Random :" );
				winner = randomPlayerWithCard;
				OnComparasionDone();
			}
		}
		else
		{
			Logger.Log( max[0].currentActiveCard.strikeRrate.value );
			winner = max[0];
			OnComparasionDone();
		}

	}	
	/// <summary>
	/// High score, where higher wins. The reference value is held in a float, and the filters
	/// compare the card values directly.
	/// </summary>
	void CompareIt(HighScoreProperty highScore, CardDataWithProperty data, List<PlayerWithCard> playersToCompare)
	{
		Logger.Log("highScore");
		RaisOnHighScorePropertyClicked(highScore, data, playersToCompare);

		winner = GameManager.instance.CurrentActivePlayer;

		if (IsCardsSame(playersToCompare))
		{
			OnComparasionDone();
			return;
		}
		PlayerWithCard currentPlayer = GameManager.instance.CurrentActivePlayer;
		float maxAll = playersToCompare.First().currentActiveCard.highestScore.value;
		if (playersToCompare.All(x => x.currentActiveCard.highestScore.value == maxAll))
		{
			Logger.Log("All Same Current Player winner " + currentPlayer.currentActiveCard.highestScore.value);
			winner = currentPlayer;
			OnComparasionDone();
			return;
		}
		List<PlayerWithCard> max = playersToCompare.Where(f => f.currentActiveCard.highestScore.value == playersToCompare.Max(p => p.currentActiveCard.highestScore.value)).ToList();
		if (max.Count > 1)
		{
			if (max.Any(h => h == currentPlayer))
			{
				Logger.Log(  currentPlayer.currentActiveCard.highestScore.value  );
				winner = currentPlayer;
				OnComparasionDone();
			}
			else
			{
				PlayerWithCard randomPlayerWithCard =    Utility.Random(max);
				Logger.Log(randomPlayerWithCard.currentActiveCard.highestScore.value+"Player Random :" );
				winner = randomPlayerWithCard;
				OnComparasionDone();
			}
		}
		else
		{
			Logger.Log( max[0].currentActiveCard.highestScore.value );
			winner = max[0];
			OnComparasionDone();
		}

	}
	/// <summary>
	/// Wickets taken, where higher wins. This is the bowling count itself, not the wickets inside
	/// bestBowling, which only the best-bowling overload uses.
	/// </summary>
	void CompareIt(WicketsProperty wickets, CardDataWithProperty data, List<PlayerWithCard> playersToCompare)
	{
		Logger.Log("wickets");
		RaisOnWicketsPropertyClicked(wickets, data, playersToCompare);

		winner = GameManager.instance.CurrentActivePlayer;


		if (IsCardsSame(playersToCompare))
		{
			OnComparasionDone();
			return;
		}
		PlayerWithCard currentPlayer = GameManager.instance.CurrentActivePlayer;
		float maxAll = playersToCompare.First().currentActiveCard.wickets.value;
		if (playersToCompare.All(x => x.currentActiveCard.wickets.value == maxAll))
		{
			Logger.Log("All Same Current Player winner " + currentPlayer.currentActiveCard.wickets.value);
			winner = currentPlayer;
			OnComparasionDone();
			return;
		}
		List<PlayerWithCard> max = playersToCompare.Where(f => f.currentActiveCard.wickets.value == playersToCompare.Max(p => p.currentActiveCard.wickets.value)).ToList();
		if (max.Count > 1)
		{
			if (max.Any(h => h == currentPlayer))
			{
				Logger.Log(  currentPlayer.currentActiveCard.wickets.value  );
				winner = currentPlayer;
				OnComparasionDone();
			}
			else
			{
				PlayerWithCard randomPlayerWithCard =    Utility.Random(max);
				Logger.Log(randomPlayerWithCard.currentActiveCard.wickets.value+"Player Random :" );
				winner = randomPlayerWithCard;
				OnComparasionDone();
			}
		}
		else
		{
			Logger.Log( max[0].currentActiveCard.wickets.value );
			winner = max[0];
			OnComparasionDone();
		}

	}	
	/// <summary>
	/// Count of hundreds, where higher wins. Example: 12, 12 and 3 with the current player on 12.
	/// The tie includes the current player, so the current player wins.
	/// </summary>
	void CompareIt(Total100sProperty total100, CardDataWithProperty data, List<PlayerWithCard> playersToCompare)
	{
		Logger.Log("total100");
		RaisOnTotal100sPropertyClicked(total100, data, playersToCompare);

		winner = GameManager.instance.CurrentActivePlayer;

		if (IsCardsSame(playersToCompare))
		{
			OnComparasionDone();
			return;
		}
		PlayerWithCard currentPlayer = GameManager.instance.CurrentActivePlayer;
		int maxAll = playersToCompare.First().currentActiveCard.total100s.value;
		if (playersToCompare.All(x => x.currentActiveCard.total100s.value == maxAll))
		{
			Logger.Log("All Same Current Player winner " + currentPlayer.currentActiveCard.total100s.value);
			winner = currentPlayer;
			OnComparasionDone();
			return;
		}
		List<PlayerWithCard> max = playersToCompare.Where(f => f.currentActiveCard.total100s.value == playersToCompare.Max(p => p.currentActiveCard.total100s.value)).ToList();
		if (max.Count > 1)
		{
			if (max.Any(h => h == currentPlayer))
			{
				Logger.Log(  currentPlayer.currentActiveCard.total100s.value  );
				winner = currentPlayer;
				OnComparasionDone();
			}
			else
			{
				PlayerWithCard randomPlayerWithCard =    Utility.Random(max);
				Logger.Log(randomPlayerWithCard.currentActiveCard.total100s.value+"Player Random :" );
				winner = randomPlayerWithCard;
				OnComparasionDone();
			}
		}
		else
		{
			Logger.Log( max[0].currentActiveCard.total100s.value );
			winner = max[0];
			OnComparasionDone();
		}

	}	
	/// <summary>
	/// Count of fifties, where higher wins. Same resolution order as the other higher-is-better
	/// properties.
	/// </summary>
	void CompareIt(Total50sProperty total50, CardDataWithProperty data, List<PlayerWithCard> playersToCompare)
	{
		Logger.Log("total50");
		RaisOnTotal50sPropertyClicked(total50, data, playersToCompare);

		winner = GameManager.instance.CurrentActivePlayer;

		if (IsCardsSame(playersToCompare))
		{
			OnComparasionDone();
			return;
		}
		PlayerWithCard currentPlayer = GameManager.instance.CurrentActivePlayer;
		// If every card shows the same number of fifties, the all-equal branch hands the round to
		// the current player.
		int maxAll = playersToCompare.First().currentActiveCard.total50s.value;
		if (playersToCompare.All(x => x.currentActiveCard.total50s.value == maxAll))
		{
			Logger.Log("All Same Current Player winner " + currentPlayer.currentActiveCard.total50s.value);
			winner = currentPlayer;
			OnComparasionDone();
			return;
		}
		List<PlayerWithCard> max = playersToCompare.Where(f => f.currentActiveCard.total50s.value == playersToCompare.Max(p => p.currentActiveCard.total50s.value)).ToList();
		if (max.Count > 1)
		{
			if (max.Any(h => h == currentPlayer))
			{
				Logger.Log(  currentPlayer.currentActiveCard.total50s.value  );
				winner = currentPlayer;
				OnComparasionDone();
			}
			else
			{
				PlayerWithCard randomPlayerWithCard =    Utility.Random(max);
				Logger.Log(randomPlayerWithCard.currentActiveCard.total50s.value+"Player Random :" );
				winner = randomPlayerWithCard;
				OnComparasionDone();
			}
		}
		else
		{
			Logger.Log( max[0].currentActiveCard.total50s.value );
			winner = max[0];
			OnComparasionDone();
		}

	}	
	/// <summary>
	/// Best bowling figures have two parts. More wickets is better; at equal wickets fewer runs is
	/// better; any remaining tie is settled by the current-player-or-random rule. When nobody has a
	/// wicket, the lowest non-zero run figure wins. The all-equal test compares whole BestBowling
	/// values with ==, so its meaning depends on how that type defines equality.
	/// </summary>
	void CompareIt(BestBowlingProperty bestBowling, CardDataWithProperty data, List<PlayerWithCard> playersToCompare)
	{
		List<PlayerWithCard> resultCards;
		Logger.Log("BestBowlingProperty");
		RaisOnBestBowlingPropertyClicked(bestBowling, data, playersToCompare);

		winner = GameManager.instance.CurrentActivePlayer;

		if (IsCardsSame(playersToCompare))
		{
			OnComparasionDone();
			return;
		}
		// Reference value for the all-equal test below, taken from the first player's best-bowling
		// figures.
		BestBowling bestBowlins = playersToCompare.First().currentActiveCard.bestBowling.value;
		PlayerWithCard currentPlayer = GameManager.instance.CurrentActivePlayer;
		if (playersToCompare.All(x => x.currentActiveCard.bestBowling.value == bestBowlins))
		{
			Logger.Log("All Same Current Player winner");
			Logger.Log(currentPlayer.currentActiveCard.bestBowling.value + "Player :" + playersToCompare.IndexOf(currentPlayer));
			winner = currentPlayer;
			OnComparasionDone();
			return;
		}

		// At least one card has wickets, so wickets decide first. Cards with zero wickets can
		// still tie only if the maximum is also zero, which this branch rules out.
		if (playersToCompare.Any(c=>c.currentActiveCard.bestBowling.value.wickets != 0))
		{
			// Example: figures 5/30, 5/22 and 3/10 keep the two five-wicket cards. The 3/10 card
			// drops out despite its lower runs.
			resultCards = playersToCompare.Where(f => f.currentActiveCard.bestBowling.value.wickets == playersToCompare.Max(p => p.currentActiveCard.bestBowling.value.wickets)).ToList();
			if (resultCards.Count > 1)
			{
				// Among cards sharing the most wickets, fewer runs is better. Continuing the
				// example, 22 is the minimum, so the 5/22 card is the only entry and wins.
				List<PlayerWithCard> min = resultCards.Where(f => f.currentActiveCard.bestBowling.value.runs == resultCards.Min(p => p.currentActiveCard.bestBowling.value.runs)).ToList();
				if (min.Count > 1)
				{
					if (min.Any(h => h == currentPlayer))
					{
						Logger.Log(currentPlayer.currentActiveCard.bestBowling.value + "Player :" + playersToCompare.IndexOf(currentPlayer));
						winner = currentPlayer;
						OnComparasionDone();
					}
					else
					{
						PlayerWithCard randomPlayerWithCard = Utility.Random(min);
						Logger.Log(randomPlayerWithCard.currentActiveCard.bestBowling.value + "Player Random :" + playersToCompare.IndexOf(randomPlayerWithCard));
						winner = randomPlayerWithCard;
						OnComparasionDone();
					}
				}
				else
				{
					Logger.Log(min[0].currentActiveCard.bestBowling.value + "Player :" + playersToCompare.IndexOf(min[0]));
					winner = min[0];
					OnComparasionDone();
				}
				// Returns right after the tie was settled, so the single-winner lines below run
				// only when one card alone had the most wickets.
				return;
			}
			Logger.Log(resultCards[0].currentActiveCard.bestBowling.value + "Player :" + playersToCompare.IndexOf(resultCards[0]));
			winner = resultCards[0];
			OnComparasionDone();
			return;
		}
		else if(playersToCompare.All(c => c.currentActiveCard.bestBowling.value.wickets == 0))
		{
			// No card has a wicket, so only runs are compared. Zero-run cards are left out of the
			// minimum. Example: runs 0, 18 and 25 give a minimum of 18, so the 18-run card wins
			// and the 0 card is not chosen.
			resultCards = playersToCompare.Where(f => f.currentActiveCard.bestBowling.value.runs == playersToCompare.Where(v => v.currentActiveCard.bestBowling.value.runs != 0).Min(p => p.currentActiveCard.bestBowling.value.runs)).ToList();
			if (resultCards.Count > 1)
			{
				if (resultCards.Any(h => h == currentPlayer))
				{
					Logger.Log(currentPlayer.currentActiveCard.bestBowling.value + "Player :" + playersToCompare.IndexOf(currentPlayer));
					winner = currentPlayer;
					OnComparasionDone();
				}
				else
				{
					PlayerWithCard randomPlayerWithCard = Utility.Random(resultCards);
					Logger.Log(randomPlayerWithCard.currentActiveCard.bestBowling.value + "Player Random :" + playersToCompare.IndexOf(randomPlayerWithCard));
					winner = randomPlayerWithCard;
					OnComparasionDone();
				}
			}
			else
			{
				Logger.Log(resultCards[0].currentActiveCard.bestBowling.value + "Player :" + playersToCompare.IndexOf(resultCards[0]));
				winner = resultCards[0];
				OnComparasionDone();
			}
			return;
		}
		else
		{
			Logger.Log("error");
		}

	}	
	/// <summary>
	/// Bowling average, where lower is better, but a zero average does not count as best. Identical
	/// cards and all-equal values resolve to the current player first, the same as in the other
	/// overloads.
	/// </summary>
	void CompareIt(BowlingAverageProperty bowlingAverage, CardDataWithProperty data, List<PlayerWithCard> playersToCompare)
	{
		Logger.Log("bowlingAverage");
		RaisOnBowlingAveragePropertyClicked(bowlingAverage, data, playersToCompare);

		winner = GameManager.instance.CurrentActivePlayer;

		if (IsCardsSame(playersToCompare))
		{
			OnComparasionDone();
			return;
		}

		PlayerWithCard currentPlayer = GameManager.instance.CurrentActivePlayer;
		float maxAll = playersToCompare.First().currentActiveCard.bowlingAverage.value;
		if (playersToCompare.All(x => x.currentActiveCard.bowlingAverage.value == maxAll))
		{
			Logger.Log("All Same Current Player winner"+ currentPlayer.currentActiveCard.bowlingAverage.value);
			winner = currentPlayer;
			OnComparasionDone();
			return;
		}
		// When all values are zero, the all-equal check above has already returned. So reaching
		// this test means the values differ, and at least one is non-zero.
		if (playersToCompare.Any(c => c.currentActiveCard.bowlingAverage.value != 0))
		{
			// The minimum is taken only over non-zero averages. Example: 24.5, 0 and 31.2 give a
			// minimum of 24.5, so the first card wins even though 0 is numerically smaller. The
			// name max holds the lowest-value group here.
			List<PlayerWithCard> max = playersToCompare.Where(f => f.currentActiveCard.bowlingAverage.value == playersToCompare.Where(v => v.currentActiveCard.bowlingAverage.value != 0).Min(p => p.currentActiveCard.bowlingAverage.value)).ToList();
			if (max.Count > 1)
			{
				if (max.Any(h => h == currentPlayer))
				{
					Logger.Log(  currentPlayer.currentActiveCard.bowlingAverage.value  );
					winner = currentPlayer;
					OnComparasionDone();
				}
				else
				{
					PlayerWithCard randomPlayerWithCard =    Utility.Random(max);
					Logger.Log(randomPlayerWithCard.currentActiveCard.bowlingAverage.value  );
					winner = randomPlayerWithCard;
					OnComparasionDone();
				}
			}
			else
			{
				Logger.Log( max[0].currentActiveCard.bowlingAverage.value );
				winner = max[0];
				OnComparasionDone();
			}
		}
	}	
	/// <summary>
	/// Economy rate, resolved the same way as bowling average: lowest non-zero value wins, with
	/// ties going to the current player or a random tied player.
	/// </summary>
	void CompareIt(EconomyProperty economy, CardDataWithProperty data, List<PlayerWithCard> playersToCompare)
	{
		Logger.Log("economy");
		RaisOnEconomyPropertyClicked(economy, data, playersToCompare);

		winner = GameManager.instance.CurrentActivePlayer;

		if (IsCardsSame(playersToCompare))
		{
			OnComparasionDone();
			return;
		}

		PlayerWithCard currentPlayer = GameManager.instance.CurrentActivePlayer;
		float maxAll = playersToCompare.First().currentActiveCard.economy.value;
		if (playersToCompare.All(x => x.currentActiveCard.economy.value == maxAll))
		{
			Logger.Log("All Same Current Player winner"+ currentPlayer.currentActiveCard.economy.value);
			winner = currentPlayer;
			OnComparasionDone();
			return;
		}
		if (playersToCompare.Any(c => c.currentActiveCard.economy.value != 0))
		{
			// Example: economy 4.2, 4.2 and 0 with the current player on 0. The two 4.2 cards tie
			// and the current player is not among them, so one of them is chosen at random.
			List<PlayerWithCard> max = playersToCompare.Where(f => f.currentActiveCard.economy.value == playersToCompare.Where(v => v.currentActiveCard.economy.value != 0).Min(p => p.currentActiveCard.economy.value)).ToList();
			if (max.Count > 1)
			{
				if (max.Any(h => h == currentPlayer))
				{
					Logger.Log(  currentPlayer.currentActiveCard.economy.value  );
					winner = currentPlayer;
					OnComparasionDone();
				}
				else
				{
					PlayerWithCard randomPlayerWithCard =    Utility.Random(max);
					Logger.Log(randomPlayerWithCard.currentActiveCard.economy.value  );
					winner = randomPlayerWithCard;
					OnComparasionDone();
				}
			}
			else
			{
				Logger.Log( max[0].currentActiveCard.economy.value );
				winner = max[0];
				OnComparasionDone();
			}
		}
	}	

	/// <summary>
	/// The single hand-off point to the game manager: it passes whatever winner holds at that
	/// moment, so each CompareIt path must assign winner before calling it.
	/// </summary>
	void OnComparasionDone()
	{
		Logger.Log("OnComparasionDone");
		GameManager.instance.OnComparasionDone(winner);
	}

	/// <summary>
	/// Pushes the chosen property to each compared player's view by calling its handler directly,
	/// in list order. Every player needs a non-null player and view reference for this to complete.
	/// </summary>
	void RaisOnRunPropertyClicked(RunsProperty property, CardDataWithProperty data, List<PlayerWithCard> playerWithCards)
	{
		foreach (PlayerWithCard cards in playerWithCards)
		{
			cards.player.view.CardPropertyComparator_onRunPropertyClicked(property, data);
		}
	}	

	/// <summary>
	/// Same fan-out for matches. It runs before any comparison, so views update even when the round
	/// ends at the identical-card check.
	/// </summary>
	void RaisOnMatchsPropertyClicked(MatchsProperty property, CardDataWithProperty data, List<PlayerWithCard> playerWithCards)
	{
		foreach (PlayerWithCard cards in playerWithCards)
		{
			cards.player.view.CardPropertyComparator_onMatchsPropertyClicked(property , data);
		}
	}

	/// <summary>
	/// Fan-out for batting average to every compared player's view.
	/// </summary>
	void RaisOnAveragePropertyClicked(AverageProperty property, CardDataWithProperty data, List<PlayerWithCard> playerWithCards)
	{
		foreach (PlayerWithCard cards in playerWithCards)
		{
			cards.player.view.CardPropertyComparator_onAveragePropertyClicked(property, data);
		}
	}

	/// <summary>
	/// Fan-out for high score to every compared player's view.
	/// </summary>
	void RaisOnHighScorePropertyClicked(HighScoreProperty property, CardDataWithProperty data, List<PlayerWithCard> playerWithCards)
	{
		foreach (PlayerWithCard cards in playerWithCards)
		{
			cards.player.view.CardPropertyComparator_onHighScorePropertyClicked(property, data);
		}
	}

	/// <summary>
	/// Fan-out for strike rate; this is the method CompareIt(StrikeRateProperty…) calls.
	/// </summary>
	void RaisOnStrikeRatePropertyClickedd(StrikeRateProperty property, CardDataWithProperty data, List<PlayerWithCard> playerWithCards)
	{
		foreach (PlayerWithCard cards in playerWithCards)
		{
			cards.player.view.CardPropertyComparator_onStrikeRatePropertyClicked(property, data);
		}
	}

	/// <summary>
	/// Fan-out for wickets to every compared player's view.
	/// </summary>
	void RaisOnWicketsPropertyClicked(WicketsProperty property, CardDataWithProperty data, List<PlayerWithCard> playerWithCards)
	{
		foreach (PlayerWithCard cards in playerWithCards)
		{
			cards.player.view.CardPropertyComparator_onWicketsPropertyClicked(property, data);
		}
	}
	/// <summary>
	/// Fan-out for hundreds to every compared player's view.
	/// </summary>
	void RaisOnTotal100sPropertyClicked(Total100sProperty property, CardDataWithProperty data, List<PlayerWithCard> playerWithCards)
	{
		foreach (PlayerWithCard cards in playerWithCards)
		{
			cards.player.view.CardPropertyComparator_onTotal100sPropertyClicked(property, data);
		}
	}
	/// <summary>
	/// Fan-out for fifties to every compared player's view.
	/// </summary>
	void RaisOnTotal50sPropertyClicked(Total50sProperty property, CardDataWithProperty data, List<PlayerWithCard> playerWithCards)
	{
		foreach (PlayerWithCard cards in playerWithCards)
		{
			cards.player.view.CardPropertyComparator_onTotal50sPropertyClicked(property, data);
		}
	}

	/// <summary>
	/// Fan-out for bowling average to every compared player's view.
	/// </summary>
	void RaisOnBowlingAveragePropertyClicked(BowlingAverageProperty property, CardDataWithProperty data, List<PlayerWithCard> playerWithCards)
	{
		foreach (PlayerWithCard cards in playerWithCards)
		{
			cards.player.view.CardPropertyComparator_onBowlingAveragePropertyClicked(property, data);
		}
	}
	/// <summary>
	/// Fan-out for best bowling to every compared player's view.
	/// </summary>
	void RaisOnBestBowlingPropertyClicked(BestBowlingProperty property, CardDataWithProperty data, List<PlayerWithCard> playerWithCards)
	{
		foreach (PlayerWithCard cards in playerWithCards)
		{
			cards.player.view.CardPropertyComparator_onBestBowlingPropertyClicked(property, data);
		}
	}
	/// <summary>
	/// Fan-out for economy to every compared player's view.
	/// </summary>
	void RaisOnEconomyPropertyClicked(EconomyProperty property, CardDataWithProperty data, List<PlayerWithCard> playerWithCards)
	{
		foreach (PlayerWithCard cards in playerWithCards)
		{
			cards.player.view.CardPropertyComparator_onEconomyPropertyClicked(property, data);
		}
	}

	/// <summary>
	/// Each CardView handler only picks the right CompareIt overload through the property type and
	/// passes the stored players list. The comparison always covers the whole list set by the
	/// turn-set event, whichever view raised the click.
	/// </summary>
	void CardView_onMatchsPropertyClicked(MatchsProperty property, CardDataWithProperty data)
	{
		CompareIt(property, data, players);
	}

	/// <summary>
	/// Routes to the two-part wickets-then-runs comparison.
	/// </summary>
	void CardView_onBestBowlingPropertyClicked(BestBowlingProperty property, CardDataWithProperty data)
	{
		CompareIt(property, data, players);
	}

	/// <summary>
	/// Routes to the lowest-non-zero economy comparison.
	/// </summary>
	void CardView_onEconomyPropertyClicked(EconomyProperty property, CardDataWithProperty data)
	{
		CompareIt(property, data, players);
	}

	/// <summary>
	/// Routes to the lowest-non-zero bowling-average comparison.
	/// </summary>
	void CardView_onBowlingAveragePropertyClicked(BowlingAverageProperty property, CardDataWithProperty data)
	{
		CompareIt(property, data, players);
	}

	/// <summary>
	/// Routes to the highest-fifties comparison.
	/// </summary>
	void CardView_onTotal50sPropertyClicked(Total50sProperty property, CardDataWithProperty data)
	{
		CompareIt(property, data, players);
	}

	/// <summary>
	/// Routes to the highest-hundreds comparison.
	/// </summary>
	void CardView_onTotal100sPropertyClicked(Total100sProperty property, CardDataWithProperty data)
	{
		CompareIt(property, data, players);
	}

	/// <summary>
	/// Routes to the highest-wickets comparison.
	/// </summary>
	void CardView_onWicketsPropertyClicked(WicketsProperty property, CardDataWithProperty data)
	{
		CompareIt(property, data, players);
	}

	/// <summary>
	/// Routes to the highest-score comparison.
	/// </summary>
	void CardView_onHighScorePropertyClicked(HighScoreProperty property, CardDataWithProperty data)
	{
		CompareIt(property, data, players);
	}

	/// <summary>
	/// Routes to the highest-strike-rate comparison.
	/// </summary>
	void CardView_onStrikeRatePropertyClicked(StrikeRateProperty property, CardDataWithProperty data)
	{
		CompareIt(property, data, players);
	}

	/// <summary>
	/// Routes to the highest-runs comparison.
	/// </summary>
	void CardView_onRunPropertyClicked(RunsProperty property, CardDataWithProperty data)
	{
		CompareIt(property, data, players);
	}

	/// <summary>
	/// Routes to the highest-batting-average comparison.
	/// </summary>
	void CardView_onAveragePropertyClicked(AverageProperty property, CardDataWithProperty data)
	{
		CompareIt(property, data, players);
	}

	/// <summary>
	/// Stores the list the game manager publishes when turn order is set. All later comparisons
	/// read it, and a new publication replaces it.
	/// </summary>
	void GameManager_onPlayersRandomTurnSet(List<PlayerWithCard> playersWithData)
	{
		players = playersWithData;
	}
}

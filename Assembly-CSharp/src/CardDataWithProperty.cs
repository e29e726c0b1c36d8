/*
 * Wraps one CricketPlayer's stats in eleven property objects, one per stat, so a card can expose
 * each stat as its own typed value. Both constructors create every wrapper first. The player
 * constructor, UpdateData and the Data setter then store the player and copy its fields in through
 * Update. The copy is a snapshot, so later edits to the stored player appear only after another
 * UpdateData call or Data assignment.
 */
using System;
using UnityEngine;

[Serializable]
public class CardDataWithProperty {

	public CardDataWithProperty()
	{
		// The wrappers must exist before Update runs, because Update writes into their value
		// fields instead of replacing them.
		matches = new MatchsProperty(); 
					runs =  new RunsProperty();
					highestScore = new HighScoreProperty();
					total100s = new Total100sProperty();
					total50s = new Total50sProperty();
					bestBowling = new BestBowlingProperty() ;
					wickets = new WicketsProperty() ;
					bowlingAverage = new BowlingAverageProperty()	 ;
					economy = new EconomyProperty()	 ;
					battingAverage = new AverageProperty() ;
					strikeRrate = new StrikeRateProperty() ;

	}

	public CardDataWithProperty(CricketPlayer playerData)
	{
		matches = new MatchsProperty(); 
					runs =  new RunsProperty();
					highestScore = new HighScoreProperty();
					total100s = new Total100sProperty();
					total50s = new Total50sProperty();
					bestBowling = new BestBowlingProperty() ;
					wickets = new WicketsProperty() ;
					bowlingAverage = new BowlingAverageProperty()	 ;
					economy = new EconomyProperty()	 ;
					battingAverage = new AverageProperty() ;
					strikeRrate = new StrikeRateProperty() ;
		UpdateData(playerData);
	}

	public CricketPlayer Data
	{
		get => _data;
		set
		{
			_data = value;
			Update(_data);
		}
	}

	public Sprite teamImage
	{
		// Reads through the stored player, so this throws on a card built with the parameterless
		// constructor until Data or UpdateData has been set.
		get => Data.teamImage;
	}
	
	private CricketPlayer _data; 
	
	public string uniqueId;
	public string Name;
	/// <summary>
	/// Update never sets this flag, so it keeps its value when the card is refreshed from a player.
	/// </summary>
	public bool isCardOwn;
	public CardType cardType;
	public CricketPlayerType cricketPlayerType;
	public MatchType matchType;

	public MatchsProperty matches;
	public RunsProperty runs;
	public HighScoreProperty highestScore;
	public Total100sProperty total100s;
	public Total50sProperty total50s;
	public BestBowlingProperty bestBowling;
	public WicketsProperty wickets;
	public BowlingAverageProperty bowlingAverage;
	public EconomyProperty economy;
	public AverageProperty battingAverage;
	public StrikeRateProperty strikeRrate;

	public Sprite playerImage;

	public void UpdateData(CricketPlayer jsonData)
	{
		_data = jsonData;
		Update(jsonData);
	}

	/// <summary>
	/// Dereferences jsonData at once, so a null player throws. The player image is fetched here
	/// once, not on each access, and battingAverage takes the player's average field.
	/// </summary>
	private void Update(CricketPlayer jsonData)
	{
		uniqueId = jsonData.uniqueId;
		Name = jsonData.name;
		cardType = jsonData.cardType;
		cricketPlayerType = jsonData.cricketPlayerType;
		matchType = jsonData.matchType;
		matches.value = jsonData.matches;
		runs.value = jsonData.runs;
		highestScore.value = jsonData.highestScore;
		total100s.value = jsonData.total100s;
		total50s.value = jsonData.total50s;
		bestBowling.value = jsonData.bestBowling;
		wickets.value = jsonData.wickets;
		bowlingAverage.value = jsonData.bowlingAverage;
		economy.value = jsonData.economy;
		battingAverage.value = jsonData.average;
		strikeRrate.value = jsonData.strikeRrate;
		playerImage = jsonData.playerImage;
	}

	public static CardDataWithProperty RandomTestCard(string id)
	{
		// The int overload of Random.Range excludes its upper bound, so cardType is enum value 0,
		// 1 or 2. No player is stored and Update is not called.
		return new CardDataWithProperty()
		{
			cardType = (CardType)UnityEngine.Random.Range(0, 3),
			uniqueId = id,
		};
	}
}

/*
 * Holds one match's settings (difficulty, mode, match type, card count, bet and player count) and
 * turns them into and out of JSON with Newtonsoft, which writes every public field. CompareDate
 * orders the stored sync date against another date string, with both parsed by
 * Utility.StringToDateTime.
 */
using System;

#region Using UnityEngine
using UnityEngine;
#endregion

[Serializable]
public class GameConfig {
	#region Serializable DATA
	public GameDifficultyMode gameDifficultyMode;
	public GameMode gameMode;
	public MatchType matchType;
	public int numberOfCards;
	/// <summary>
	/// Stays Bet under every constructor except the six-argument one, and when loaded JSON has no
	/// betType entry.
	/// </summary>
	public BetType betType = BetType.Bet;
	public int betValue;
	public int numberOfPlayers;
	public string gameLastSyncDate;
	public GameConfig() {

	}
	public GameConfig(GameDifficultyMode gameDifficultyMode, GameMode gameMode) {
		this.gameDifficultyMode = gameDifficultyMode;
		this.gameMode = gameMode;
	}
	/// <summary>
	/// numberOfPlayers and gameLastSyncDate are left at their defaults.
	/// </summary>
	public GameConfig(BetType betType, int betValue, GameDifficultyMode gameDifficultyMode, GameMode gameMode, MatchType matchType, int numberOfCards) {
		 
		this.betType=betType;
		this.betValue = betValue;
		this.gameDifficultyMode = gameDifficultyMode;
		this.gameMode = gameMode;
		this.matchType = matchType;
		this.numberOfCards = numberOfCards;
	}
	#endregion
	#region PUBLIC_FUNCTIONS

	public override string ToString() {
		// Only difficulty and mode are printed; the other fields are left out.
		return "GameDifficultyMode :" +  gameDifficultyMode +" GameMode "+ gameMode;
	}

	public string ToJson() {
		return Newtonsoft.Json.JsonConvert.SerializeObject(this);
	}

	public static GameConfig ToObject(string data) {
		return Newtonsoft.Json.JsonConvert.DeserializeObject<GameConfig>(data);
	}

	/// <summary>
	/// Follows DateTime.Compare: negative when the stored sync date is earlier than the given one,
	/// zero when they are equal, positive when it is later.
	/// </summary>
	public int CompareDate(string date) {
		DateTime myDate = Utility.StringToDateTime(gameLastSyncDate);
		DateTime compareDate = Utility.StringToDateTime(date);
		return DateTime.Compare(myDate, compareDate);
	}

	#endregion
}

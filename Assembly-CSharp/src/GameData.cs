/*
 * Keeps the player's settings and card collection in one scene-wide instance and saves each part
 * to PlayerPrefs as a JSON string under its own key. Coins, name, difficulty and similar values
 * live in a nested object behind forwarding properties; the card catalogue and team flags live in
 * another. Owned cards and the two decks are saved as ids and rebuilt from loaded objects, so
 * loading must go master data, then owned cards, then decks.
 */
using System;
using System.Collections.Generic;
using System.Linq;

#region Using UnityEngine
using UnityEngine;
#endregion

[Serializable]
public class GameData : MonoBehaviour {
	#region Private Constants

	/// <summary>
	/// These values are the PlayerPrefs keys; if one changes, the matching Load method finds
	/// nothing and falls back to empty or default data.
	/// </summary>
	private const string IPL_DECK = "IplDeck";
	private const string ODi_DECK = "OdiDeck";
	private const string MY_CARDS = "myCards";
	private const string OTHER_GAME_DATA = "otherGamedata";
	private const string MASTER_GAME_DATA = "mastarGamedata";
	#endregion
	#region Serializable DATA
	[SerializeField] private OtherGameData _otherGameData;
	private MasterGameData _masterGameData;
	#endregion
	#region PUBLIC_VARIABLES
	/// <summary>
	/// Set in Awake; if more than one GameData wakes, the last one is kept.
	/// </summary>
	public static GameData Instance;
	public List<CricketPlayer> myDeckForIPL;
	public List<CricketPlayer> myDeckForODI;
	public List<CricketPlayer> myCards;
	#endregion
	#region NESTED_CLASS_AND_STRUCTURE
	/// <summary>
	/// Its constructor defaults also apply on load: Newtonsoft builds the object with them and then
	/// overwrites only the fields present in the saved JSON, so a field missing from older data
	/// keeps its default.
	/// </summary>
	[Serializable]
	private class OtherGameData {
		public GameDifficultyMode gameDifficultyMode;
		public int coins = 10000;
		public int apkVersion = 15;
		public int gameDataVersion = 15;
		public bool isGameStartFirstTime;
		public bool isFbConnected;
		public bool isForceUpdateOn;
		public string name;
		public string facebookId;
		public OtherGameData() {
			this.gameDifficultyMode=GameDifficultyMode.Easy;
			this.isForceUpdateOn=true;
			this.name="YOU";
			this.isFbConnected=false;
			this.isGameStartFirstTime=true;

		}
	}

	/// <summary>
	/// Saved form of one card: its id plus numberOfCardsCount for owned cards; deck entries hold 0
	/// there because only the id is used.
	/// </summary>
	[Serializable]
	struct CardInfo {
		public int numOfCards;
		public string uId;

		public CardInfo(int numOfCards, string uId) {
			this.numOfCards = numOfCards;
			this.uId = uId;
		}

		public CardInfo(string uId) {
			this.numOfCards = 0;
			this.uId = uId;
		}
	}
	[Serializable]
	private class MasterGameData {
		public List<CricketPlayer> allCards;
		public Dictionary<string, FlagPayload> teams;

		public MasterGameData() {
			allCards = new List<CricketPlayer>();
			teams = new Dictionary<string, FlagPayload>();
		}
	}
	#endregion
	#region PUBLIC_PROPERTY_AND_PROPERTIES
	/// <summary>
	/// These properties read and write the nested objects, which Awake creates and the Load methods
	/// replace; changes persist only after the matching Save call.
	/// </summary>
	public GameDifficultyMode gameDifficultyMode {
		get { return _otherGameData.gameDifficultyMode; }
		set { _otherGameData.gameDifficultyMode = value; }
	}

	public bool isGameStartFirstTime {
		get { return _otherGameData.isGameStartFirstTime; }
		set { _otherGameData.isGameStartFirstTime = value; }
	}

	public  int coins {
		get { return _otherGameData.coins; }
		set { _otherGameData.coins = value; }
	}

	public int apkVersion {
		get { return _otherGameData.apkVersion; }
		set { _otherGameData.apkVersion = value; }
	}


	public int gameDataVersion {
		get { return _otherGameData.gameDataVersion; }
		set { _otherGameData.gameDataVersion = value; }
	}

	public bool isFBConnected {
		get { return _otherGameData.isFbConnected; }
		set { _otherGameData.isFbConnected = value; }
	}

	public bool isForceUpdateOn {
		get {
			return _otherGameData.isForceUpdateOn;
		}
		set {
			_otherGameData.isForceUpdateOn = value;
		}
	}

	public string name {
		get { return _otherGameData.name; }
		set { _otherGameData.name = value; }
	}

	public string facebookId {
		get { return _otherGameData.facebookId; }
		set { _otherGameData.facebookId = value; }
	}

	public List<CricketPlayer> allCards {
		get { return _masterGameData.allCards; }
		set { _masterGameData.allCards = value; }
	}

	public Dictionary<string, FlagPayload> teams {
		get { return _masterGameData.teams; }
		set { _masterGameData.teams = value; }
	}

	/// <summary>
	/// Kept in PlayerPrefs under its own key, so it is written at once and is not part of
	/// SaveOtherGameData; reads 1 when never set.
	/// </summary>
	public float Sound {
		get { return PlayerPrefs.GetFloat("Sound", 1); }
		set {PlayerPrefs.SetFloat("Sound", value);}
	}
	public float Music {
		get { return PlayerPrefs.GetFloat("Music", 1); }
		set { PlayerPrefs.SetFloat("Music", value); }
	}

	/// <summary>
	/// With no stored date, the default is the current time serialized on the spot, so the first
	/// read returns now.
	/// </summary>
	public DateTime LastRewardDate {
		get { return Newtonsoft.Json.JsonConvert.DeserializeObject<DateTime>(PlayerPrefs.GetString("LastRewardDate", Newtonsoft.Json.JsonConvert.SerializeObject(DateTime.Now))); }
		set { PlayerPrefs.SetString("LastRewardDate", Newtonsoft.Json.JsonConvert.SerializeObject(value)); }
	}

	public int RewardIndex {
		get { return PlayerPrefs.GetInt("RewardIndex", 0); }
		set { PlayerPrefs.SetInt("RewardIndex", value); }
	}
	#endregion
	#region MONOBEHAVIOUR_METHODS 
	private void Awake() {
		Instance = this;

		_otherGameData = new OtherGameData();
		_masterGameData = new MasterGameData();
		myCards = new List<CricketPlayer>();
		myDeckForIPL = new List<CricketPlayer>();
		myDeckForODI = new List<CricketPlayer>();
	}

	#endregion
	#region PUBLIC_METHODS 

	/// <summary>
	/// Only ids are written, with the count left at 0; LoadGameDeckChanges matches them back
	/// against myCards.
	/// </summary>
	internal void SaveGameDeckChanges() {
		CardInfo[] cardInfos = null;

		cardInfos = myDeckForIPL.Select(c => new CardInfo(c.uniqueId)).ToArray();
		PlayerPrefs.SetString(IPL_DECK, Newtonsoft.Json.JsonConvert.SerializeObject(cardInfos));

		cardInfos = myDeckForODI.Select(c => new CardInfo(c.uniqueId)).ToArray();
		PlayerPrefs.SetString(ODi_DECK, Newtonsoft.Json.JsonConvert.SerializeObject(cardInfos));

	}

	/// <summary>
	/// Must run after LoadMyCards: each saved id is looked up in myCards, and an id with no owned
	/// card is dropped with a log line, so a deck can come back shorter. A duplicated id adds the
	/// same card twice.
	/// </summary>
	internal void LoadGameDeckChanges() {
		Debug.Log("Game Deck Loading Start");
		CardInfo[] decks = null;
		string data = PlayerPrefs.GetString(IPL_DECK, string.Empty);
		myDeckForIPL = new List<CricketPlayer>();
		if (!data.Equals(string.Empty)) {
			decks = Newtonsoft.Json.JsonConvert.DeserializeObject<CardInfo[]>(data);
			for (int i = 0; i < decks.Length; i++) {
				if (myCards.Any(c => c.uniqueId.Equals(decks[i].uId))) {
					myDeckForIPL.Add(myCards.First(c => c.uniqueId.Equals(decks[i].uId)));
				} else {
					Debug.Log("Player removed " + decks[i].uId);
				}
			}
		}
		Debug.Log("IPL Deck Size : "  +myDeckForIPL.Count);

		data = PlayerPrefs.GetString(ODi_DECK, string.Empty);
		myDeckForODI = new List<CricketPlayer>();
		if (!data.Equals(string.Empty)) {
			decks = Newtonsoft.Json.JsonConvert.DeserializeObject<CardInfo[]>(data);
			for (int i = 0; i < decks.Length; i++) {
				if (myCards.Any(c => c.uniqueId.Equals(decks[i].uId))) {
					myDeckForODI.Add(myCards.First(c => c.uniqueId.Equals(decks[i].uId)));
				} else {
					Debug.LogError("Player removed " + decks[i].uId);
				}
			}
		}
		
		Debug.Log("ODI Deck Size : "  + myDeckForODI.Count);
	}

	internal void SaveOtherGameData() {
		PlayerPrefs.SetString(OTHER_GAME_DATA, Newtonsoft.Json.JsonConvert.SerializeObject(_otherGameData));
	}

	/// <summary>
	/// With no saved data, a fresh object supplies the constructor defaults, for example 10000
	/// coins and the name YOU.
	/// </summary>
	internal void LoadOtherGameData() {
		string data = PlayerPrefs.GetString(OTHER_GAME_DATA, string.Empty);
		if (!data.Equals(string.Empty)) {
			_otherGameData = Newtonsoft.Json.JsonConvert.DeserializeObject<OtherGameData>(data);
		} else {
			_otherGameData = new OtherGameData();
		}
	}

	internal void SaveMasterGameData() {
		PlayerPrefs.SetString(MASTER_GAME_DATA, Newtonsoft.Json.JsonConvert.SerializeObject(_masterGameData));
	}

	/// <summary>
	/// Must run before LoadMyCards, which looks up owned cards in the allCards loaded here.
	/// </summary>
	internal void LoadMasterGameData() {
		string data = PlayerPrefs.GetString(MASTER_GAME_DATA, string.Empty);
		if (!data.Equals(string.Empty)) {
			_masterGameData = Newtonsoft.Json.JsonConvert.DeserializeObject<MasterGameData>(data);
		} else {
			_masterGameData = new MasterGameData();
		}
	}

	internal void SaveMyCards() {
		CardInfo[] cardInfos = null;
		cardInfos = myCards.Select(c => new CardInfo(c.numberOfCardsCount, c.uniqueId)).ToArray();
		PlayerPrefs.SetString(MY_CARDS, Newtonsoft.Json.JsonConvert.SerializeObject(cardInfos));
	}

	/// <summary>
	/// Rebuilds myCards from saved ids and counts, and drops with a log line any id that allCards
	/// lacks. For example, a saved entry of 5 with id A finds A in allCards, sets its count to 5
	/// and adds it.
	/// </summary>
	internal void LoadMyCards() {

		CardInfo[] decks = null;
		string data = PlayerPrefs.GetString(MY_CARDS, string.Empty);
		myCards = new List<CricketPlayer>();
		if (!data.Equals(string.Empty)) {
			decks = Newtonsoft.Json.JsonConvert.DeserializeObject<CardInfo[]>(data);
			for (int i = 0; i < decks.Length; i++) {
				if (allCards.Any(c => c.uniqueId.Equals(decks[i].uId))) {
					// The catalogue entry itself takes the saved count and goes into myCards, so
					// allCards and myCards hold the same object.
					CricketPlayer player = allCards.First(c => c.uniqueId.Equals(decks[i].uId));
					player.numberOfCardsCount = decks[i].numOfCards;
					myCards.Add(player);
				} else {
					Debug.Log("Player removed " + decks[i].uId);
				}
			}
		}
		Debug.Log("Done LoadMyCards : "  +myCards.Count);
	}

	/// <summary>
	/// Matches by uniqueId: a server card whose id is already owned replaces the local object at
	/// the same index; any other server card is appended. The result is saved at once.
	/// </summary>
	public void MergeMyCards(List<CricketPlayer> cricketPlayersCardDataFromServer) {
		for (int i = 0; i < cricketPlayersCardDataFromServer.Count; i++) {
			CricketPlayer playerFoundMyLocaldata = myCards.FirstOrDefault(x => x.uniqueId == cricketPlayersCardDataFromServer[i].uniqueId);
			if (playerFoundMyLocaldata == null) {
				myCards.Add(cricketPlayersCardDataFromServer[i]);
            } else {
				myCards[myCards.IndexOf(playerFoundMyLocaldata)] = cricketPlayersCardDataFromServer[i];
			}
		}
		SaveMyCards();
	}
	#endregion
}

using System.Collections;
using System.Collections.Generic;
using System.Linq;

#region Using UnityEngine
using UnityEngine;
#endregion

/// <summary>
/// The player's card collection over GameData, which must sit on the same GameObject and come
/// before this component, so its Awake has run when this one loads the saved data.
/// </summary>
public class CardDatabase : MonoBehaviour {
	#region Private Constants
	private const string MASTER_DATA_FILE = "CardMasterData";
	#endregion
	#region PUBLIC_VARIABLES
	public static CardDatabase instance;

	public delegate void OnCardDatabaseUpdated(List<CricketPlayer> cards);
	/// <summary>
	/// Raised each time the collection is saved, so views showing it or its count refresh.
	/// </summary>
	public static event OnCardDatabaseUpdated onCardDatabaseUpdated;
	public delegate void OnGameDataUpdate(GameData gameData);
	/// <summary>
	/// Raised each time the other game data (coins, name, difficulty) is saved.
	/// </summary>
	public static event OnGameDataUpdate onGameDataUpdate;

	public List<CricketPlayer> filteredList = new List<CricketPlayer>();
	public List<CricketPlayer> FilterListForMyDeckCards = new List<CricketPlayer>();
	#endregion
	#region PRIVATE_VARIABLES
	private GameData gameData;
	private Dictionary<string, Sprite> playerSprites = new Dictionary<string, Sprite>();
	private Dictionary<string, Sprite> teamSprites = new Dictionary<string, Sprite>();
	#endregion
	#region NESTED_CLASS_AND_STRUCTURE
	/// <summary>
	/// The shipped master data file: every card and every team.
	/// </summary>
	private class MasterDataFile {
		public List<CricketPlayer> allCards;
		public Dictionary<string, FlagPayload> teams;
	}
	#endregion
	#region PUBLIC_PROPERTY_AND_PROPERTIES
	public string Name {
		get { return gameData.name; }
		set { gameData.name = value; }
	}

	public int Coins {
		get { return gameData.coins; }
		set { gameData.coins = value; }
	}

	/// <summary>
	/// Every card owned: one for each card in the collection plus its extra copies.
	/// </summary>
	public int TotalCards {
		get { return MyCards.Sum(c => c.numberOfCardsCount + 1); }
	}

	public GameDifficultyMode GameDifficulty {
		get { return gameData.gameDifficultyMode; }
		set { gameData.gameDifficultyMode = value; }
	}

	public bool IsFBconnected {
		get { return gameData.isFBConnected; }
		set { gameData.isFBConnected = value; }
	}

	// GameData replaces these lists when it loads, so they are read through each time.
	public List<CricketPlayer> MyCards {
		get { return gameData.myCards; }
	}

	public List<CricketPlayer> MyDeckCardsForIPL {
		get { return gameData.myDeckForIPL; }
	}

	public List<CricketPlayer> MyDeckCardsForODI {
		get { return gameData.myDeckForODI; }
	}
	#endregion
	#region MONOBEHAVIOUR_METHODS
	private void Awake() {
		instance = this;
		gameData = GetComponent<GameData>();
		LoadGameData();
	}
	#endregion
	#region PUBLIC_METHODS
	public void AddCardToMyDeck(CricketPlayer card, MatchType matchType) {
		if (matchType == MatchType.IPL) {
			MyDeckCardsForIPL.Add(card);
		} else {
			MyDeckCardsForODI.Add(card);
		}
	}

	public void RemoveCardToMyDeck(CricketPlayer card, MatchType matchType) {
		if (matchType == MatchType.IPL) {
			MyDeckCardsForIPL.Remove(card);
		} else {
			MyDeckCardsForODI.Remove(card);
		}
	}

	/// <summary>
	/// Fills filteredList with the owned cards whose tier, role and match type are on in the filter.
	/// </summary>
	public IEnumerator filterListForMyCardsEnumerator(FilterValue filter) {
		filteredList = MyCards.Where(c => IsInFilter(c, filter)).ToList();
		yield return null;
	}

	/// <summary>
	/// Fills FilterListForMyDeckCards with the cards of the IPL deck, or of the ODI deck when ipl
	/// is off, whose tier and role are on in the filter.
	/// </summary>
	public IEnumerator filterListForMyDeckCardsListEnumerator(FilterValue filter) {
		List<CricketPlayer> deck = filter.ipl ? MyDeckCardsForIPL : MyDeckCardsForODI;
		FilterListForMyDeckCards = deck.Where(c => IsInFilter(c, filter)).ToList();
		yield return null;
	}

	/// <summary>
	/// All cards of the given tier, of both match types.
	/// </summary>
	public List<CricketPlayer> RandomCardForPurchase(CardType cardType) {
		return gameData.allCards.Where(c => c.cardType == cardType).ToList();
	}

	public List<CricketPlayer> RandomCardForPurchase(MatchType matchType, CardType cardType) {
		return gameData.allCards.Where(c => c.matchType == matchType && c.cardType == cardType).ToList();
	}

	/// <summary>
	/// Cards won in the last match join the collection, or add a copy when already owned.
	/// </summary>
	public void AddWinCards() {
		foreach (CricketPlayer card in GameManager.instance.winCardsOnMultiplayerGame) {
			if (MyCards.Contains(card)) {
				MyCards.Single(x => x.uniqueId.Equals(card.uniqueId)).numberOfCardsCount += 1;
			} else {
				// The master data's own card is added, as LoadMyCards would give it back; a card sent
				// from another player's data carries that player's copy count.
				MyCards.Add(gameData.allCards.FirstOrDefault(x => x.uniqueId.Equals(card.uniqueId)) ?? card);
			}
		}
		SaveMyCards();
	}

	/// <summary>
	/// Cards lost in the last match lose a copy, or leave the collection and both decks with the
	/// last one.
	/// </summary>
	public void RemoveLooseCards() {
		foreach (CricketPlayer card in GameManager.instance.LooseCardsOnMultiplayerGame) {
			CricketPlayer myCard = MyCards.Single(x => x.uniqueId.Equals(card.uniqueId));
			if (myCard.numberOfCardsCount > 0) {
				myCard.numberOfCardsCount -= 1;
			} else {
				MyCards.Remove(myCard);
				MyDeckCardsForIPL.Remove(myCard);
				MyDeckCardsForODI.Remove(myCard);
			}
		}
		SaveMyCards();
		SaveGameDeckChanges();
	}

	public void SaveOtherGameData() {
		gameData.SaveOtherGameData();
		if (onGameDataUpdate != null) {
			onGameDataUpdate(gameData);
		}
	}

	public void SaveMasterGameData() {
		gameData.SaveMasterGameData();
	}

	public void SaveMyCards() {
		gameData.SaveMyCards();
		if (onCardDatabaseUpdated != null) {
			onCardDatabaseUpdated(MyCards);
		}
	}

	public void SaveGameDeckChanges() {
		gameData.SaveGameDeckChanges();
	}

	/// <summary>
	/// A blank placeholder sprite per player id, made once.
	/// </summary>
	public Sprite GetPlayerSprite(string uniqueId) {
		return GetSprite(playerSprites, uniqueId);
	}

	public Sprite GetTeamSprite(string teamId) {
		return GetSprite(teamSprites, teamId);
	}
	#endregion
	#region PRIVATE_METHODS
	/// <summary>
	/// In the order GameData needs: my cards are resolved against the master data and the decks
	/// against my cards. With no master data saved yet, all cards and teams come from the shipped
	/// file and are saved.
	/// </summary>
	private void LoadGameData() {
		gameData.LoadOtherGameData();
		gameData.LoadMasterGameData();
		if (gameData.allCards.Count == 0) {
			TextAsset file = Resources.Load<TextAsset>(MASTER_DATA_FILE);
			MasterDataFile masterData = Newtonsoft.Json.JsonConvert.DeserializeObject<MasterDataFile>(file.text);
			gameData.allCards = masterData.allCards;
			gameData.teams = masterData.teams;
			gameData.SaveMasterGameData();
			Debug.Log("Master data loaded from " + MASTER_DATA_FILE + " : " + gameData.allCards.Count);
		}
		gameData.LoadMyCards();
		gameData.LoadGameDeckChanges();
	}

	private static bool IsInFilter(CricketPlayer card, FilterValue filter) {
		bool tier = (card.cardType == CardType.Bronze && filter.bronzeCards)
			|| (card.cardType == CardType.Silver && filter.sliverCards)
			|| (card.cardType == CardType.Gold && filter.goldCards)
			|| (card.cardType == CardType.Platinum && filter.platinumCards);
		bool role = (card.cricketPlayerType == CricketPlayerType.Batsman && filter.batsmenCards)
			|| (card.cricketPlayerType == CricketPlayerType.Bowler && filter.bowlerCards)
			|| (card.cricketPlayerType == CricketPlayerType.WicketKeeper && filter.wicketKeeperCard)
			|| (card.cricketPlayerType == CricketPlayerType.AllRounder && filter.allRounderCard);
		bool match = (card.matchType == MatchType.IPL && filter.ipl)
			|| (card.matchType == MatchType.ODI && filter.odiCards);
		return tier && role && match;
	}

	private static Sprite GetSprite(Dictionary<string, Sprite> sprites, string id) {
		Sprite sprite;
		if (!sprites.TryGetValue(id, out sprite)) {
			sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
			sprite.name = id;
			sprites[id] = sprite;
		}
		return sprite;
	}
	#endregion
}

using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The card collection: saved data, filters, won and lost cards, card packs, and the All Cards
/// and My Deck screens.
/// </summary>
public class CollectionTests
{
    static CardDatabase Db { get { return CardDatabase.instance; } }

    static void Run(System.Collections.IEnumerator routine)
    {
        // Drains the coroutine at once; what it yields is ignored, so no frames or waits pass.
        while (routine.MoveNext()) { }
    }

    /// <summary>Owned cards: every card of the match type and tier.</summary>
    static List<CricketPlayer> Own(MatchType matchType, CardType cardType)
    {
        List<CricketPlayer> cards = Db.RandomCardForPurchase(matchType, cardType);
        Db.MyCards.AddRange(cards);
        // Saved so that a restart finds these cards.
        Db.SaveMyCards();
        return cards;
    }

    static int Index(List<string> log, string start)
    {
        // Gives -1 when no line starts with it.
        return log.FindIndex(l => l.StartsWith(start));
    }

    [Fact]
    public void FirstStartLoadsMasterDataThenCardsAndDecksSurviveRestart()
    {
        TestGame.Start();
        // A new player: GameData's defaults, no cards, and all cards from the shipped file, every
        // tier of each match type with every role.
        Assert.InRange(Index(TestGame.Log, "Master data loaded from CardMasterData"), 0, Index(TestGame.Log, "Done LoadMyCards") - 1);
        Assert.True(Index(TestGame.Log, "Done LoadMyCards") < Index(TestGame.Log, "Game Deck Loading Start"));
        Assert.Equal(10000, Db.Coins);
        Assert.Equal("YOU", Db.Name);
        Assert.Empty(Db.MyCards);
        foreach (MatchType matchType in Enum.GetValues(typeof(MatchType)))
            foreach (CardType cardType in Enum.GetValues(typeof(CardType)))
                Assert.Equal(4, Db.RandomCardForPurchase(matchType, cardType).Select(c => c.cricketPlayerType).Distinct().Count());

        List<CricketPlayer> gold = Own(MatchType.IPL, CardType.Gold);
        // numberOfCardsCount counts copies beyond the first: 2 means three copies of this card.
        gold[0].numberOfCardsCount = 2;
        Db.SaveMyCards();
        Db.AddCardToMyDeck(gold[0], MatchType.IPL);
        Db.AddCardToMyDeck(gold[1], MatchType.IPL);
        Db.SaveGameDeckChanges();

        TestGame.Restart();
        // After the restart the saved data is used, so no master data line is logged.
        Assert.Equal(-1, Index(TestGame.Log, "Master data loaded from"));
        // Each card counts 1 + numberOfCardsCount, so gold[0]'s two extra copies add 2.
        Assert.Equal(gold.Count + 2, Db.TotalCards);
        Assert.Equal(new[] { gold[0].uniqueId, gold[1].uniqueId }, Db.MyDeckCardsForIPL.Select(c => c.uniqueId));
        // The deck holds the collection's own cards, not copies.
        Assert.Same(Db.MyCards.First(c => c.Equals(gold[0])), Db.MyDeckCardsForIPL[0]);
        Assert.Empty(Db.MyDeckCardsForODI);

        Db.RemoveCardToMyDeck(Db.MyDeckCardsForIPL[0], MatchType.IPL);
        Db.SaveGameDeckChanges();
        TestGame.Restart();
        Assert.Equal(gold[1].uniqueId, Db.MyDeckCardsForIPL.Single().uniqueId);
    }

    [Fact]
    public void EachFilterFlagLeavesOutItsCards()
    {
        TestGame.Start();
        foreach (CardType cardType in Enum.GetValues(typeof(CardType)))
        {
            Own(MatchType.IPL, cardType);
            Own(MatchType.ODI, cardType);
        }
        // Field names as they stand in FilterValue, set by reflection; a renamed field makes
        // GetField return null and the test throw.
        var flags = new (string field, Func<CricketPlayer, bool> of)[]
        {
            ("bronzeCards", c => c.cardType == CardType.Bronze), ("sliverCards", c => c.cardType == CardType.Silver),
            ("goldCards", c => c.cardType == CardType.Gold), ("platinumCards", c => c.cardType == CardType.Platinum),
            ("batsmenCards", c => c.cricketPlayerType == CricketPlayerType.Batsman), ("bowlerCards", c => c.cricketPlayerType == CricketPlayerType.Bowler),
            ("wicketKeeperCard", c => c.cricketPlayerType == CricketPlayerType.WicketKeeper), ("allRounderCard", c => c.cricketPlayerType == CricketPlayerType.AllRounder),
            ("ipl", c => c.matchType == MatchType.IPL), ("odiCards", c => c.matchType == MatchType.ODI)
        };
        foreach (var flag in flags)
        {
            // Held as object so the reflection write lands on this instance even if FilterValue is
            // a struct; SetValue on a struct variable would change a boxed copy.
            object filter = new FilterValue(true, true, true, true, true, true, true, true, true, true);
            typeof(FilterValue).GetField(flag.field).SetValue(filter, false);
            Run(Db.filterListForMyCardsEnumerator((FilterValue)filter));
            // The filtered list keeps MyCards' order.
            Assert.Equal(Db.MyCards.Where(c => !flag.of(c)).Select(c => c.uniqueId), Db.filteredList.Select(c => c.uniqueId));
        }

        // The deck list comes from the IPL deck, or the ODI deck when ipl is off, through the same flags.
        CricketPlayer iplGold = Db.MyCards.First(c => c.matchType == MatchType.IPL && c.cardType == CardType.Gold);
        CricketPlayer iplBronze = Db.MyCards.First(c => c.matchType == MatchType.IPL && c.cardType == CardType.Bronze);
        CricketPlayer odi = Db.MyCards.First(c => c.matchType == MatchType.ODI);
        Db.AddCardToMyDeck(iplGold, MatchType.IPL);
        Db.AddCardToMyDeck(iplBronze, MatchType.IPL);
        Db.AddCardToMyDeck(odi, MatchType.ODI);
        FilterValue noGold = FilterValue.GetFilterValueForIPL();
        noGold.goldCards = false;
        Run(Db.filterListForMyDeckCardsListEnumerator(noGold));
        Assert.Equal(new[] { iplBronze }, Db.FilterListForMyDeckCards);
        Run(Db.filterListForMyDeckCardsListEnumerator(FilterValue.GetFilterValueForODI()));
        Assert.Equal(new[] { odi }, Db.FilterListForMyDeckCards);
    }

    [Fact]
    public void WonCardsJoinOrAddACopyAndLostCardsLoseACopyOrLeave()
    {
        TestGame.Start();
        List<CricketPlayer> silver = Own(MatchType.ODI, CardType.Silver);
        // Before the match: owned has one copy, twoCopies two, lastCopy one and sits in the ODI
        // deck, newCard is not owned.
        CricketPlayer owned = silver[0], twoCopies = silver[1], lastCopy = silver[2], newCard = silver[3];
        Db.MyCards.Remove(newCard);
        twoCopies.numberOfCardsCount = 1;
        Db.AddCardToMyDeck(lastCopy, MatchType.ODI);

        GameManager.instance.winCardsOnMultiplayerGame.AddRange(new[] { newCard, owned });
        GameManager.instance.LooseCardsOnMultiplayerGame.AddRange(new[] { twoCopies, lastCopy });
        // Wins: newCard joins with no extra copy, owned gains one. Losses: twoCopies drops to one
        // copy, lastCopy leaves the collection and the deck.
        Db.AddWinCards();
        Db.RemoveLooseCards();
        // These lists live on the GameManager singleton; cleared so no later step applies them
        // again.
        GameManager.instance.winCardsOnMultiplayerGame.Clear();
        GameManager.instance.LooseCardsOnMultiplayerGame.Clear();

        TestGame.Restart();
        Func<CricketPlayer, CricketPlayer> mine = c => Db.MyCards.SingleOrDefault(x => x.Equals(c));
        Assert.Equal(0, mine(newCard).numberOfCardsCount);
        Assert.Equal(1, mine(owned).numberOfCardsCount);
        Assert.Equal(0, mine(twoCopies).numberOfCardsCount);
        Assert.Null(mine(lastCopy));
        Assert.Empty(Db.MyDeckCardsForODI);
        // Two copies won and two lost.
        Assert.Equal(silver.Count, Db.TotalCards);
    }

    [Fact]
    public void CardPackIsBoughtWithEnoughCoinsOnly()
    {
        TestGame.Start();
        TestGame.Do("click ShopButton");
        TestGame.Do("wait 4");
        TestGame.Do("click CardsTab");
        TestGame.Do("click IplPackButton");
        TestGame.Do("click Yes");
        // 5 bronze and 2 silver IPL cards, a card bought twice counting as a copy.
        Assert.Equal(8500, Db.Coins);
        Assert.Equal(7, Db.TotalCards);
        Assert.All(Db.MyCards, c => Assert.Equal(MatchType.IPL, c.matchType));
        // Summed as numberOfCardsCount + 1 per card, so a silver card bought twice counts 2.
        Assert.Equal(2, Db.MyCards.Where(c => c.cardType == CardType.Silver).Sum(c => c.numberOfCardsCount + 1));
        Assert.Equal("8500", TestGame.Find<Text>("Panel - Shop/Header/CoinsTab/Coins").text);
        Assert.Equal("7", TestGame.Find<Text>("Panel - Shop/Header/CardsTab/Cards").text);
        TestGame.Do("click Yes");

        // Below the 1500 the pack costs.
        Db.Coins = 1000;
        TestGame.Do("click IplPackButton");
        TestGame.Do("click Yes");
        Assert.Equal(1000, Db.Coins);
        Assert.Equal(7, Db.TotalCards);
        Assert.StartsWith("YOU DON'T HAVE ENOUGH COINS", UIManager.instance.currentPopups.Single().msgText.text);
        TestGame.Do("click Yes");
        // Yes on the not-enough-coins popup opens the coin packs.
        Assert.NotNull(Host.Find("CoinPacks"));
    }

    /// <summary>The shop opened from All Cards' header goes back there, and All Cards' BACK then
    /// goes home, not to the shop.</summary>
    [Fact]
    public void BackAfterTheShopGoesHome()
    {
        TestGame.Start();
        TestGame.Do("click AllCardsButton");
        TestGame.Do("wait 4");
        TestGame.Do("click CoinButton");
        TestGame.Do("wait 4");
        TestGame.Do("click Panel_-_Shop/BackButton");
        TestGame.Do("wait 4");
        TestGame.Do("click Panel_-_AllCards/BackButton");
        TestGame.Do("wait 4");

        Assert.NotNull(GameObject.Find("PlayButton"));
        Assert.Null(GameObject.Find("Panel - Shop"));
    }

    [Fact]
    public void EscapeInTheShopGoesBackToTheScreenBeneath()
    {
        TestGame.Start();
        Own(MatchType.IPL, CardType.Gold).ForEach(card => Db.AddCardToMyDeck(card, MatchType.IPL));
        TestGame.Do("click DeckButton");
        TestGame.Do("wait 4");
        TestGame.Do("click Panel_-_MyDeck/Header/CoinButton");
        TestGame.Do("wait 4");
        // The first Escape closes the shop back to My Deck; the next one leaves My Deck for home.
        TestGame.Do("key Escape");
        TestGame.Do("wait 4");
        Assert.NotNull(GameObject.Find("Panel - MyDeck"));
        Assert.Null(GameObject.Find("PlayButton"));

        TestGame.Do("key Escape");
        TestGame.Do("wait 4");
        Assert.NotNull(GameObject.Find("PlayButton"));
        TestGame.Do("click PlayButton");
        TestGame.Do("wait 4");
        TestGame.Do("click CoinAndCardBudget/CoinButton");
        TestGame.Do("wait 4");
        // This shop was opened from Game Selection's header, so Escape returns there, not home.
        TestGame.Do("key Escape");
        TestGame.Do("wait 4");
        Assert.NotNull(GameObject.Find("Panel - GameSelection"));
        Assert.Null(GameObject.Find("Panel - Shop"));
    }

    [Fact]
    public void AllCardsListsFiltersAndPutsCardsIntoTheDeck()
    {
        TestGame.Start();
        List<CricketPlayer> ipl = Own(MatchType.IPL, CardType.Gold);
        Own(MatchType.ODI, CardType.Gold);
        TestGame.Do("click AllCardsButton");
        TestGame.Do("wait 4");
        Transform cells = Host.Find("Panel - AllCards/CardList/Content").transform;
        // Counts only active cells; the list may hold inactive ones.
        Func<int> shown = () => Enumerable.Range(0, cells.childCount).Count(i => cells.GetChild(i).gameObject.activeSelf);
        Assert.Equal(ipl.Count, shown());

        // Searched in lower case: matching ignores case, as the expected count does.
        TestGame.Do("type SearchInput " + ipl[1].lastName.ToLower());
        Assert.Equal(ipl.Count(c => c.name.IndexOf(ipl[1].lastName, StringComparison.OrdinalIgnoreCase) >= 0), shown());
        // No text clears the search.
        TestGame.Do("type SearchInput");
        Assert.Equal(ipl.Count, shown());

        // A double tap puts the card into its deck, again takes it out; the side item's button too.
        LongPressEventTrigger card = cells.GetChild(0).GetComponent<LongPressEventTrigger>();
        // Two taps with no time between count as a double tap.
        card.OnPointerClick(null);
        card.OnPointerClick(null);
        TestGame.Do("wait 0.5");
        Assert.Equal(new[] { ipl[0] }, Db.MyDeckCardsForIPL);
        Assert.True(Host.Find("Panel - AllCards/CardList/Content/0/InDeck").activeSelf);
        Assert.Equal("IN IPL DECK 1", TestGame.Find<Text>("DeckSize").text);
        TestGame.Do("click RemoveButton");
        Assert.Empty(Db.MyDeckCardsForIPL);
        Assert.Equal("IN IPL DECK 0", TestGame.Find<Text>("DeckSize").text);
        // A long press also puts a card in; ipl[1] is the deck card checked after the restart.
        TestGame.Do("send Panel_-_AllCards/CardList/Content/1 OnLongPressToCard");

        // The filter window shows the ODI cards and deck once closed.
        TestGame.Do("click FilterButton");
        // ODI switches the list to ODI cards; the second FilterButton closes the window.
        TestGame.Do("click ODI");
        TestGame.Do("click FilterButton");
        Assert.Equal(ipl.Count, shown());
        Assert.All(Enumerable.Range(0, ipl.Count), i => Assert.Equal(MatchType.ODI, cells.GetChild(i).GetComponent<TenPropertyCard>().data.matchType));
        Assert.Equal("IN ODI DECK 0", TestGame.Find<Text>("DeckSize").text);

        // Leaving the screen saves the decks.
        TestGame.Do("click Panel_-_AllCards/BackButton");
        // Nothing here saves the decks explicitly; leaving the screen does.
        TestGame.Do("wait 2");
        TestGame.Restart();
        Assert.Equal(ipl[1].uniqueId, Db.MyDeckCardsForIPL.Single().uniqueId);
    }

    [Fact]
    public void MyDeckShowsTheDeckOrSendsToAllCards()
    {
        TestGame.Start();
        List<CricketPlayer> odi = Own(MatchType.ODI, CardType.Bronze);
        TestGame.Do("click DeckButton");
        TestGame.Do("wait 4");
        Assert.StartsWith("YOUR IPL DECK IS EMPTY.", TestGame.Find<Text>("Panel - MyDeck/Message").text);
        TestGame.Do("click FilterButton");
        TestGame.Do("click ODI");
        TestGame.Do("click FilterButton");
        Assert.StartsWith("YOUR ODI DECK IS EMPTY.", TestGame.Find<Text>("Panel - MyDeck/Message").text);

        // Its button opens All Cards on the ODI cards; cards put there show in My Deck.
        TestGame.Do("click AddCardsButton");
        TestGame.Do("wait 4");
        Assert.Null(GameObject.Find("Panel - MyDeck"));
        // Cells 0 and 2 go in, in that order.
        TestGame.Do("send Panel_-_AllCards/CardList/Content/0 OnLongPressToCard");
        TestGame.Do("send Panel_-_AllCards/CardList/Content/2 OnLongPressToCard");
        Assert.Equal(new[] { odi[0], odi[2] }, Db.MyDeckCardsForODI);
        TestGame.Do("click Panel_-_AllCards/BackButton");
        TestGame.Do("wait 4");
        TestGame.Do("click DeckButton");
        TestGame.Do("wait 4");
        Assert.Null(GameObject.Find("Panel - MyDeck/Message"));
        Transform cells = Host.Find("Panel - MyDeck/CardList/Content").transform;
        Assert.Equal(new[] { odi[0], odi[2] }, Enumerable.Range(0, cells.childCount).Where(i => cells.GetChild(i).gameObject.activeSelf)
            .Select(i => cells.GetChild(i).GetComponent<TenPropertyCard>().data));

        // A filter that leaves out every deck card says so.
        TestGame.Do("click FilterButton");
        // Bronze off leaves out every deck card, all of them bronze.
        TestGame.Do("click Bronze");
        TestGame.Do("click FilterButton");
        Assert.Equal("YOUR ODI CARDS DOES NOT MATCH WITH FILTER CRITERIA", TestGame.Find<Text>("Panel - MyDeck/Message").text);
        // The empty match must not raise an exception on the way.
        Assert.DoesNotContain(TestGame.Log, l => l.Contains("Exception"));
    }
}

/*
 * Builds the card collection screens in code. The data object comes first, then the card cell
 * prefab is registered, then All Cards, My Deck and the shop are built in that order. All Cards
 * takes the deck item prefab for its side list, and My Deck reuses the filter window made for All
 * Cards. The two card screens share the same helpers for their header, help panel, search field,
 * card list and loading panel. The shop turns the three tables below into buttons that carry
 * IapPack, PlatinumPurchase and CoinPurchase components, and each finished screen is stored in a
 * field of UI.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The card collection part of scene 1: the data manager (GameData and CardDatabase), the All
/// Cards screen, the My Deck screen, the shop with its card packs, platinum cards and coins, and
/// the card cell and deck item prefabs their lists are made from.
/// </summary>
public static partial class GameScene
{
    /// <summary>
    /// One name serves as the prefab's own name, the key it is registered under and the
    /// prefabSource name of every card list, so all three stay equal.
    /// </summary>
    const string CardCellPrefab = "TenPropertyCard";

    /// <summary>The card packs bought with coins: button, message, cost, match type and cards of
    /// each tier.</summary>
    static readonly (string name, string msg, int cost, MatchType matchType, int bronze, int silver, int gold)[] cardPacks =
    {
        ("IplPackButton", "IPL pack: 5 bronze, 2 silver cards", 1500, MatchType.IPL, 5, 2, 0),
        ("IplMegaPackButton", "IPL mega pack: 8 bronze, 8 silver, 4 gold cards", 5000, MatchType.IPL, 8, 8, 4),
        ("OdiPackButton", "ODI pack: 5 bronze, 2 silver cards", 1500, MatchType.ODI, 5, 2, 0),
        ("OdiMegaPackButton", "ODI mega pack: 8 bronze, 8 silver, 4 gold cards", 5000, MatchType.ODI, 8, 8, 4)
    };

    /// <summary>
    /// The IPL and ODI item of the same size share one product id, and only matchType tells them
    /// apart. For example, both 2-card items use IapPlatinumCards1.
    /// </summary>
    static readonly (string name, string msg, string productId, MatchType matchType, int cards)[] platinumPacks =
    {
        ("IplPlatinumButton", "2 IPL platinum cards", "IapPlatinumCards1", MatchType.IPL, 2),
        ("IplPlatinumBigButton", "5 IPL platinum cards", "IapPlatinumCards2", MatchType.IPL, 5),
        ("OdiPlatinumButton", "2 ODI platinum cards", "IapPlatinumCards1", MatchType.ODI, 2),
        ("OdiPlatinumBigButton", "5 ODI platinum cards", "IapPlatinumCards2", MatchType.ODI, 5)
    };

    /// <summary>
    /// The last value becomes CoinPurchase.getCoins. For example, Coins20000Button gets the product
    /// IapCoins2 and 20000 coins.
    /// </summary>
    static readonly (string name, string msg, string productId, int coins)[] coinPacks =
    {
        ("Coins5000Button", "5000 coins", "IapCoins1", 5000),
        ("Coins20000Button", "20000 coins", "IapCoins2", 20000),
        ("Coins50000Button", "50000 coins", "IapCoins3", 50000)
    };

    /// <summary>
    /// The order of these steps matters. The card cell prefab is registered before any card list
    /// asks for it, and the deck item prefab is built before All Cards. All Cards is built before
    /// My Deck, because My Deck takes its filter from All Cards.
    /// </summary>
    static partial void BuildCollection()
    {
        // GameData comes first: CardDatabase loads the saved data through it in its own Awake.
        GameObject data = Root("CardDatabase");
        data.AddComponent<GameData>();
        data.AddComponent<CardDatabase>();

        Resources.Register(CardCellPrefab, BuildCardCellPrefab());
        AllCardsMediator allCards = BuildAllCards(BuildDeckItemPrefab());
        BuildMyDeck(allCards);
        BuildShop();
    }

    static AllCardsMediator BuildAllCards(DeckItemView deckItemPrefab)
    {
        AllCardsMediator mediator = Ui.Add<AllCardsMediator>(Canvas, "Panel - AllCards", false);
        Transform screen = mediator.transform;
        Ui.Text(screen, "Title", "ALL CARDS");
        // False because this is not the shop; only BuildShop passes true.
        mediator.coinAndCardBudgetCount = CollectionHeader(screen, "CoinButton", "CardButton", false);
        mediator.helpManager = CollectionHelp(mediator.gameObject, "DOUBLE TAP A CARD TO PUT IT INTO THE DECK OF ITS MATCH TYPE, "
            + "OR TO TAKE IT OUT. THE FILTER CHOOSES TIERS, ROLES AND IPL OR ODI.");
        mediator.inputField = Ui.Input(screen, "SearchInput");
        mediator.scrollRect = CardList(screen);
        // parent and scrollRect.content are the same Content RectTransform that CardList creates.
        mediator.parent = mediator.scrollRect.content;
        mediator.loadingPanel = LoadingPanel(screen);
        // The one filter window of both card screens; My Deck has a button for it too.
        mediator.filter = mediator.cardFilterSelection = Filter(Canvas, screen);
        // The match type toggle makes the side list follow the deck of the new match type.
        mediator.filter.IPL.onValueChanged.AddPersistentListener(mediator, "OnMatchTypeToggleChange");

        // This is the side list of the current deck: DeckSize shows its size, and DeckList holds
        // items made from deckItemPrefab.
        AllCardsView view = Ui.Add<AllCardsView>(screen, "Deck");
        view.myDeckSizeText = Ui.Text(view.transform, "DeckSize");
        view.ScrollTransform = Ui.Node(view.transform, "DeckList").transform;
        view.prefab = deckItemPrefab;
        mediator.allCardsView = view;

        // Listeners name their methods by string, so renaming OnBack or ShowHelp on the mediator
        // needs the same change here.
        CollectionButton(screen, "BackButton", "BACK", mediator, "OnBack");
        CollectionButton(screen, "HelpButton", "HELP", mediator, "ShowHelp");
        UI.allCardsMediator = mediator;
        return mediator;
    }

    static void BuildMyDeck(AllCardsMediator allCards)
    {
        PlayerAllCardDeckView deck = Ui.Add<PlayerAllCardDeckView>(Canvas, "Panel - MyDeck", false);
        Transform screen = deck.transform;
        Ui.Text(screen, "Title", "MY DECK");
        deck.coinAndCardBudgetCount = CollectionHeader(screen, "CoinButton", "CardButton", false);
        deck.helpManager = CollectionHelp(deck.gameObject, "THE CARDS OF YOUR IPL OR ODI DECK. THE FILTER CHOOSES THE DECK, TIERS AND ROLES.");
        deck.inputField = Ui.Input(screen, "SearchInput");
        deck.scrollRect = CardList(screen);
        deck.loadingPanel = LoadingPanel(screen);
        deck.filter = allCards.filter;
        // This FILTER button calls Show on the shared window. It is not filter.btn, which is the
        // All Cards button that Filter sets up with the arrow sprites.
        CollectionButton(screen, "FilterButton", "FILTER", deck.filter, "Show");
        deck.messageText = Ui.Text(screen, "Message");
        // The screen itself listens to this button while it is shown.
        deck.onEmptyDeckBtn = CollectionButton(screen, "AddCardsButton", "ADD CARDS", null, null);
        // My Deck keeps the All Cards screen as a reference as well as its filter.
        deck.allCardsMediator = allCards;
        CollectionButton(screen, "BackButton", "BACK", deck, "OnBack");
        CollectionButton(screen, "HelpButton", "HELP", deck, "ShowHelp");
        UI.myDeckMediator = deck;
    }

    static void BuildShop()
    {
        IAPScreen shop = Ui.Add<IAPScreen>(Canvas, "Panel - Shop", false);
        Transform screen = shop.transform;
        Ui.Text(screen, "Title", "SHOP");
        // On the shop the header's buttons are the card pack and coin tabs.
        shop.coinAndCardBudgetCount = CollectionHeader(screen, "CoinsTab", "CardsTab", true);
        // Only the card packs start visible. panelObjects keeps the order packs, platinum, coins.
        GameObject packs = Ui.Node(screen, "CardPacks");
        GameObject platinum = Ui.Node(screen, "PlatinumPacks", false);
        GameObject coins = Ui.Node(screen, "CoinPacks", false);
        shop.panelObjects = new[] { packs, platinum, coins };
        // The platinum tab runs three listeners in turn: it hides the packs and the coins, then
        // shows the platinum items. The arg false or true is the value passed to SetActive.
        Button platinumTab = CollectionButton(screen, "PlatinumTab", "PLATINUM", packs, "SetActive", false);
        platinumTab.onClick.AddPersistentListener(coins, "SetActive", false);
        platinumTab.onClick.AddPersistentListener(platinum, "SetActive", true);
        CollectionButton(screen, "BackButton", "BACK", shop, "GotoBack");

        // For example, IplPackButton gets the label "IPL PACK: 5 BRONZE, 2 SILVER CARDS", an
        // IapPack with cost 1500, IPL, bronze 5, silver 2 and gold 0, and a Cost text of "1500
        // COINS".
        foreach (var p in cardPacks)
        {
            Button button = CollectionButton(packs.transform, p.name, p.msg.ToUpper(), null, null);
            // The table lists bronze, silver, gold, but IapPack declares silver, gold, bronze, so
            // each field is assigned by name.
            IapPack pack = button.gameObject.AddComponent<IapPack>();
            pack.msg = p.msg;
            pack.cost = p.cost;
            pack.matchType = p.matchType;
            pack.bronzeCards = p.bronze;
            pack.silverCards = p.silver;
            pack.goldCards = p.gold;
            // A click raises IapPack.onIAPClick with this pack.
            button.onClick.AddPersistentListener(pack, "OnClick");
            Ui.Text(button.transform, "Cost", p.cost + " COINS");
        }
        foreach (var p in platinumPacks)
        {
            Button button = CollectionButton(platinum.transform, p.name, p.msg.ToUpper(), null, null);
            PlatinumPurchase item = button.gameObject.AddComponent<PlatinumPurchase>();
            item.msg = p.msg;
            item.productId = p.productId;
            item.matchType = p.matchType;
            item.platinumCards = p.cards;
            // Every platinum item gets one copy of each card. For example, "5 ODI platinum cards"
            // means platinumCards 5 with noOfCopy 1.
            item.noOfCopy = 1;
            button.onClick.AddPersistentListener(item, "OnClick");
        }
        foreach (var p in coinPacks)
        {
            Button button = CollectionButton(coins.transform, p.name, p.msg.ToUpper(), null, null);
            CoinPurchase item = button.gameObject.AddComponent<CoinPurchase>();
            item.msg = p.msg;
            item.productId = p.productId;
            item.getCoins = p.coins;
            // A click runs CoinPurchase.OnClick with the coins and product id set above.
            button.onClick.AddPersistentListener(item, "OnClick");
        }
        UI.iapMediator = shop;
    }

    /// <summary>
    /// Each header button holds its own count text: Coins under the coin button and Cards under the
    /// card button. isIAPScreen tells the header whether it sits on the shop.
    /// </summary>
    static CoinAndCardBudgetCount CollectionHeader(Transform screen, string coinButton, string cardButton, bool isIAPScreen)
    {
        CoinAndCardBudgetCount header = Ui.Add<CoinAndCardBudgetCount>(screen, "Header");
        header.coinButton = Ui.Button(header.transform, coinButton);
        header.coinText = Ui.Text(header.coinButton.transform, "Coins");
        header.cardButton = Ui.Button(header.transform, cardButton);
        header.cardText = Ui.Text(header.cardButton.transform, "Cards");
        header.isIAPScreen = isIAPScreen;
        return header;
    }

    /// <summary>
    /// The HelpManager goes on the screen's own GameObject. Its panel is a hidden child, and the
    /// CLOSE button calls OnCloseHelp.
    /// </summary>
    static HelpManager CollectionHelp(GameObject screen, string text)
    {
        HelpManager help = screen.AddComponent<HelpManager>();
        help.helpPanel = Ui.Node(screen.transform, "HelpPanel", false);
        Ui.Text(help.helpPanel.transform, "HelpText", text);
        CollectionButton(help.helpPanel.transform, "CloseHelpButton", "CLOSE", help, "OnCloseHelp");
        return help;
    }

    /// <summary>
    /// Passing a null target and method gives a labelled button with no listener, for callers that
    /// wire it themselves afterwards. When arg is given, it is passed to the method, as with the
    /// SetActive tabs.
    /// </summary>
    static Button CollectionButton(Transform parent, string name, string label, Object target, string method, object arg = null)
    {
        Button button = Ui.Button(parent, name, target, method, arg);
        Ui.Text(button.transform, "Text", label);
        return button;
    }

    /// <summary>The card list: its cells are made from the card cell prefab, one per card.</summary>
    static LoopHorizontalScrollRect CardList(Transform screen)
    {
        LoopHorizontalScrollRect list = Ui.Add<LoopHorizontalScrollRect>(screen, "CardList");
        // Cells go under this Content node, and each cell is made from the prefab named by
        // prefabSource.
        list.content = (RectTransform)Ui.Node(list.transform, "Content").transform;
        list.prefabSource.prefabName = CardCellPrefab;
        return list;
    }

    static GameObject LoadingPanel(Transform screen)
    {
        GameObject loading = Ui.Node(screen, "Loading", false);
        Ui.Text(loading.transform, "Text", "LOADING...");
        return loading;
    }

    /// <summary>The filter window, hidden until a FILTER button (this one on the screen) slides
    /// it in; all tiers and roles on, IPL on and ODI off (one of the two), as the screens' first
    /// filter has it.</summary>
    static CardFilterSelection Filter(Transform parent, Transform screen)
    {
        // This shade sits under the filter panel on the same parent. Its Image starts disabled,
        // and maxAlpha is 0.6.
        AlphaLerp shade = Ui.Add<AlphaLerp>(parent, "FilterShade");
        shade.targetImage = shade.gameObject.AddComponent<Image>();
        shade.targetImage.enabled = false;
        shade.maxAlpha = 0.6f;

        CardFilterSelection filter = Ui.Add<CardFilterSelection>(parent, "FilterPanel", false);
        // The FILTER button is placed on the screen, while the panel itself sits on parent. The
        // button's Image starts with the left arrow sprite.
        filter.btn = CollectionButton(screen, "FilterButton", "FILTER", filter, "Show").GetComponent<Image>();
        filter.leftArrow = Ui.Sprite("LeftArrow");
        filter.rightArrow = Ui.Sprite("RightArrow");
        filter.btn.sprite = filter.leftArrow;
        filter.alphaLerp = shade;
        // The panel moves its own RectTransform between from, 400 units to the left, and to, zero,
        // at speed 5 on a straight-line curve.
        filter.target = (RectTransform)filter.transform;
        filter.from = new Vector2(-400, 0);
        filter.to = Vector2.zero;
        filter.speed = 5f;
        filter.animationCurve = AnimationCurve.Linear(0, 0, 1, 1);

        Transform panel = filter.transform;
        // Field names are those of CardFilterSelection: the Silver toggle goes into sliverCards.
        filter.bronzeCards = FilterToggle(panel, "Bronze", true);
        filter.sliverCards = FilterToggle(panel, "Silver", true);
        filter.goldCards = FilterToggle(panel, "Gold", true);
        filter.platinumCards = FilterToggle(panel, "Platinum", true);
        filter.batsmenCards = FilterToggle(panel, "Batsmen", true);
        filter.bowlerCards = FilterToggle(panel, "Bowlers", true);
        filter.wicketKeeper = FilterToggle(panel, "WicketKeepers", true);
        filter.allRounder = FilterToggle(panel, "AllRounders", true);
        // Both match type toggles join this ToggleGroup, so turning one on turns the other off.
        ToggleGroup matchType = Ui.Add<ToggleGroup>(panel, "MatchType");
        filter.IPL = FilterToggle(matchType.transform, "IPL", true, matchType);
        filter.ODI = FilterToggle(matchType.transform, "ODI", false, matchType);
        return filter;
    }

    /// <summary>
    /// The label is the name in capitals. For example, "WicketKeepers" becomes "WICKETKEEPERS".
    /// </summary>
    static Toggle FilterToggle(Transform parent, string name, bool isOn, ToggleGroup group = null)
    {
        Toggle toggle = Ui.Toggle(parent, name, isOn, group);
        Ui.Text(toggle.transform, "Label", name.ToUpper());
        return toggle;
    }

    /// <summary>The card of the lists: picture, flag, tier, name, the ten statistics, the copies
    /// badge and the in-deck mark; a double tap puts it into or takes it out of the deck.</summary>
    static GameObject BuildCardCellPrefab()
    {
        GameObject prefab = Engine.CreatePrefab(CardCellPrefab);
        // The cell is 300 by 420 units, with an Image as its background.
        prefab.AddComponent<RectTransform>().sizeDelta = new Vector2(300, 420);
        prefab.AddComponent<Image>();
        TenPropertyCard card = prefab.AddComponent<TenPropertyCard>();
        card.profileImage = Ui.Image(prefab.transform, "Photo");
        card.imagePosition = CardImagePosition(card.profileImage);
        card.flagImage = Ui.Image(prefab.transform, "Flag");
        card.cardTypeText = Ui.Text(prefab.transform, "CardType");
        card.cardNameText = Ui.Text(prefab.transform, "Name");
        // Ten stat rows are made, named "Stat 0" to "Stat 9", each with its own Name and Value
        // texts, in the order of the propertyViews array.
        card.propertyViews = Enumerable.Range(0, 10).Select(i =>
        {
            PropertyView view = Ui.Add<PropertyView>(prefab.transform, "Stat " + i);
            view.propertyName = Ui.Text(view.transform, "Name");
            view.value = Ui.Text(view.transform, "Value");
            return view;
        }).ToArray();
        card.numOfCards = Ui.Text(Ui.Node(prefab.transform, "Copies").transform, "Count");
        // The InDeck image carries an "IN DECK" text child.
        card.isOwn = Ui.Image(prefab.transform, "InDeck");
        Ui.Text(card.isOwn.transform, "Text", "IN DECK");
        // A single tap goes to OnTapToCard. A double tap goes to the method named
        // OnLongPressToCard, which is the double-tap action described above.
        LongPressEventTrigger press = prefab.AddComponent<LongPressEventTrigger>();
        press.onClick.AddPersistentListener(card, "OnTapToCard");
        press.onDoubleClick.AddPersistentListener(card, "OnLongPressToCard");
        return prefab;
    }

    /// <summary>The side list's item. Its first child is the card, holding the picture, the tier
    /// and the name, then the six statistics under a vertical layout, as the item's theme styling
    /// reads them.</summary>
    static DeckItemView BuildDeckItemPrefab()
    {
        GameObject prefab = Engine.CreatePrefab("DeckItem");
        prefab.AddComponent<RectTransform>();
        DeckItemView item = prefab.AddComponent<DeckItemView>();
        Transform card = Ui.Image(prefab.transform, "Card").transform;
        item.cricketPlayerImage = Ui.Image(card, "Photo");
        item.cardTypeText = Ui.Text(card, "CardType");
        item.cardTypeText.gameObject.AddComponent<Outline>();
        item.cricketPlayerNameText = Ui.Text(card, "Name");
        item.cricketPlayerNameText.gameObject.AddComponent<Outline>();
        // Six stat texts are made. Each has an Outline, which the theme's BorderColor can style,
        // as it does for the tier and the name.
        VerticalLayoutGroup stats = Ui.Add<VerticalLayoutGroup>(card, "Stats");
        item.propertyText = Enumerable.Range(0, 6).Select(i =>
        {
            Text text = Ui.Text(stats.transform, "Stat " + i);
            text.gameObject.AddComponent<Outline>();
            return text;
        }).ToArray();
        // REMOVE calls OnRemovePressed on this item.
        CollectionButton(prefab.transform, "RemoveButton", "REMOVE", item, "OnRemovePressed");
        return item;
    }
}

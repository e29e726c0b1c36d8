/*
 * Builds the match part: a GameManager root carrying the AI and the card comparator, card back
 * sprites, and a color theme per card tier and match type. It then builds the mode selection
 * screen, the game play screen with four seats and the table card prefab, and three prefabs
 * registered by name. BuildGamePlay receives the manager and stores the random turn view on it, so
 * the manager must exist first. The rooms table sets up the pages of the game mode panel and its
 * starting config. Themes and Font produce the ODI and IPL styles, and MatchButton labels each
 * button it returns.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

/// <summary>
/// The match: the game manager with its AI and comparator, the game mode screen and its
/// "Panel-GameMode" prefab, the game screen "Panel - GamePlay" with its card prefab, and the result
/// and pause prefabs ("Panel-Over", "Panel-GamePause").
/// </summary>
public static partial class GameScene
{
    /// <summary>The rooms of the mode panel: name, cards per player and stake.</summary>
    static readonly (string name, int cards, int prize)[] rooms =
    {
        ("ROOKIE", 5, 100), ("AMATEUR", 10, 500), ("PRO", 15, 1000), ("LEGEND", 20, 2500)
    };

    /// <summary>
    /// The manager comes first because BuildGamePlay sets its randomTurnAnimationView. The prefabs
    /// are registered only after the scene screens are built.
    /// </summary>
    static partial void BuildMatch()
    {
        GameObject managerObject = Root("GameManager");
        GameManager manager = managerObject.AddComponent<GameManager>();
        // The AIManager sits on the GameManager's object, and its timeToWaitBeforeDataSelect is
        // set to 2.
        manager.aiManager = managerObject.AddComponent<AIManager>();
        manager.aiManager.timeToWaitBeforeDataSelect = 2f;
        // GamePlayMediator reaches the comparator through the game manager's GameObject.
        managerObject.AddComponent<CardPropertyComparator>();
        // Index 0 holds the ODI card back and index 1 the IPL one, the same order used for
        // deckSprites on the game screen.
        manager.cardBackSideSprite = new[] { Ui.Sprite("CardBack ODI"), Ui.Sprite("CardBack IPL") };
        // One CardColorThemeProperty per CardType, in the sorted order of Enum.GetValues. Each
        // holds an ODI array and an IPL array of three themes from Themes.
        manager.cardColorThemeProperty = ((CardType[])Enum.GetValues(typeof(CardType))).Select(type => new CardColorThemeProperty
        {
            themeDataForODI = Themes(type, MatchType.ODI),
            themeDataForIPL = Themes(type, MatchType.IPL)
        }).ToArray();
        manager.defaultProfilePicture = Ui.Sprite("DefaultProfilePicture");

        BuildGameSelection();
        BuildGamePlay(manager);
        Resources.Register("Panel-GameMode", BuildGameModePanel());
        Resources.Register("Panel-Over", BuildGameOverPanel());
        Resources.Register("Panel-GamePause", BuildGamePausePanel());
    }

    /// <summary>One theme per CardGraphicType: the big card, the six-stat card, the deck item.</summary>
    static ThemeData[] Themes(CardType cardType, MatchType matchType)
    {
        // Index i of the three font sizes is the CardGraphicType: 26 for the big card, 22 for the
        // six-stat card, 16 for the deck item. Name text gets size + 4, so 30, 26 and 20. The type
        // color is tierColors[(int)cardType], so CardType values outside 0 to 3 throw
        // IndexOutOfRangeException.
        int[] fontSizes = { 26, 22, 16 };
        Color[] tierColors = { new Color(0.8f, 0.5f, 0.2f), Color.gray, Color.yellow, Color.cyan };
        return fontSizes.Select((size, i) => new ThemeData
        {
            mainSprite = Ui.Sprite(cardType + " " + matchType + " " + (CardGraphicType)i),
            fontThemeProperty = Font(Color.white, size),
            fontThemePropertyForCardType = Font(tierColors[(int)cardType], size),
            fontThemePropertyForCardName = Font(Color.white, size + 4)
        }).ToArray();
    }

    static FontThemeProperty Font(Color color, int size)
    {
        // Every text style gets a black border and centered alignment; only the color and size
        // vary.
        return new FontThemeProperty { TextColor = color, FontSize = size, BorderColor = Color.black, TextAlignment = TextAnchor.MiddleCenter };
    }

    /// <summary>
    /// Target, method and argument default to null. A caller that leaves them out gets a labeled
    /// button with no handler set here, like the pause button, which gets its listener right after.
    /// </summary>
    static Button MatchButton(Transform parent, string name, string label, UnityEngine.Object target = null, string method = null, object arg = null)
    {
        Button button = Ui.Button(parent, name, target, method, arg);
        Ui.Text(button.transform, "Text", label);
        return button;
    }

    static void BuildGameSelection()
    {
        GameSelectionMediator selection = Ui.Add<GameSelectionMediator>(Canvas, "Panel - GameSelection", false);
        CoinAndCardBudgetCount budget = Ui.Add<CoinAndCardBudgetCount>(selection.transform, "CoinAndCardBudget");
        // Unlike the home header, these budget buttons name no handler.
        budget.coinButton = Ui.Button(budget.transform, "CoinButton");
        budget.coinText = Ui.Text(budget.coinButton.transform, "Coins");
        budget.cardButton = Ui.Button(budget.transform, "CardButton");
        budget.cardText = Ui.Text(budget.cardButton.transform, "Cards");
        selection.coinAndCardBudgetCount = budget;
        Ui.Text(selection.transform, "Title", "SELECT GAME MODE");
        MatchButton(selection.transform, "SinglePlayerButton", "SINGLE PLAYER", selection, "OnSinglePlayerMatch");
        MatchButton(selection.transform, "MultiPlayerButton", "MULTIPLAYER", selection, "OnMultiPlayerMatch");
        MatchButton(selection.transform, "BackButton", "BACK", selection, "OnBack");
        UI.gameModeSelection = selection;
    }

    /// <summary>
    /// The screen stays active (UIManager finds it by name); its child 0, the controls, is what
    /// GamePlayMediator shows and hides. The table (sceneGameObject) is shown by the view itself.
    /// </summary>
    static void BuildGamePlay(GameManager manager)
    {
        GameObject panel = Ui.Node(Canvas, "Panel - GamePlay");
        GamePlayMediator mediator = panel.AddComponent<GamePlayMediator>();
        panel.AddComponent<ScoreTable>();
        UI.gamePlayMediator = mediator;

        GameObject controls = Ui.Node(panel.transform, "GamePlayControls", false);
        // The GamePlayActiveObject on the controls is given the mediator.
        controls.AddComponent<GamePlayActiveObject>().mediator = mediator;
        Button pause = MatchButton(controls.transform, "PauseButton", "PAUSE");
        // The pause click goes to a SettingViewClick added on the pause button's own object.
        pause.onClick.AddPersistentListener(pause.gameObject.AddComponent<SettingViewClick>(), "OnClick");

        GamePlayView view = Ui.Add<GamePlayView>(panel.transform, "GamePlayView");
        mediator.gamePlayView = view;
        GameObject table = Ui.Node(view.transform, "Table", false);
        view.sceneGameObject = table;
        view.infoMsgText = Ui.Text(table.transform, "InfoMessage");
        // Index 0 is the ODI deck sprite and index 1 the IPL one.
        view.deckSprites = new[] { Ui.Sprite("Deck ODI"), Ui.Sprite("Deck IPL") };

        // Seats: you at the bottom, the others at the top, left and right. The third and fourth
        // player's info share a container shown only with more than two players.
        Vector3[] deckPositions = { new Vector3(0, -400), new Vector3(0, 400), new Vector3(-300, 0), new Vector3(300, 0) };
        // Seat i goes into infoContainers[i / 2], so seats 1 and 2 (i 0 and 1) land in
        // "PlayersInfo 1-2", and seats 3 and 4 land in "PlayersInfo 3-4".
        Transform[] infoContainers = { Ui.Node(table.transform, "PlayersInfo 1-2").transform, Ui.Node(table.transform, "PlayersInfo 3-4").transform };
        // All three arrays have length 4 and are indexed by the same seat number i.
        view.playersInfo = new PlayerInfo[4];
        view.playersDeckPosition = new RectTransform[4];
        view.deckImages = new Image[4];
        for (int i = 0; i < 4; i++)
        {
            PlayerInfo info = Ui.Add<PlayerInfo>(infoContainers[i / 2], "Seat " + (i + 1));
            Ui.Image(info.transform, "Background");
            info.nameText = Ui.Text(info.transform, "Name");
            info.cardText = Ui.Text(info.transform, "Cards");
            info.userImage = Ui.Image(info.transform, "Photo");
            view.playersInfo[i] = info;

            GameObject deck = Ui.Node(table.transform, "Deck " + (i + 1));
            // This sets position, not localPosition, so seat 1 sits at world (0, -400) and seat 4
            // at (300, 0), at half scale.
            deck.transform.position = deckPositions[i];
            deck.transform.localScale = Vector3.one * 0.5f;
            // Each deck gets its own TurnHighlightTimer aimed at its "TurnHighlight" image.
            deck.AddComponent<TurnHighlightTimer>().targetImage = Ui.Image(deck.transform, "TurnHighlight");
            view.deckImages[i] = Ui.Image(deck.transform, "Cards");
            view.playersDeckPosition[i] = (RectTransform)deck.transform;
        }

        view.cardsParentLayout = Ui.Node(table.transform, "CardsLayout").transform;
        view.removeCardPosition = (RectTransform)Ui.Node(table.transform, "RemovedCards").transform;
        view.blackFadeImage = Ui.Image(table.transform, "BlackFade");
        // The fade image is hidden explicitly after creation.
        view.blackFadeImage.gameObject.SetActive(false);
        view.cardsParent = Ui.Node(table.transform, "Cards").transform;
        view.cardsPositionSetupCurve = AnimationCurve.Linear(0, 0, 1, 1);
        view.getCardsFromPlayersDeckScaleAnimationCurve = AnimationCurve.Linear(0, 0, 1, 1);
        // One card prefab instance is built and stored on the view.
        view.cardPrefab = BuildCardPrefab();

        SinglePlayerRandomTurnAnimationView turnView = Ui.Add<SinglePlayerRandomTurnAnimationView>(view.transform, "RandomTurn", false);
        turnView.cg = turnView.gameObject.AddComponent<CanvasGroup>();
        // The zoom rises from 1 to 1.3 at the halfway point and returns to 1.
        turnView.playerZoomCurve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(0.5f, 1.3f), new Keyframe(1, 1));
        for (int i = 0; i < 4; i++)
        {
            GameObject slot = Ui.Node(turnView.transform, "Slot " + (i + 1));
            Ui.Image(slot.transform, "Photo");
            Ui.Text(slot.transform, "Name");
            slot.AddComponent<Selectable>();
            // The players list must already exist on the component before Add. It gets four slots,
            // one per seat.
            turnView.players.Add(slot);
        }
        manager.randomTurnAnimationView = turnView;
    }

    /// <summary>
    /// The card of the table: its back is the Image, its face the "CardData" child with a stat row
    /// (PropertyView and Button) per statistic, in the order CardView indexes them.
    /// </summary>
    static CardView BuildCardPrefab()
    {
        GameObject prefab = Engine.CreatePrefab("Card");
        prefab.AddComponent<RectTransform>();
        // The root Image is the card back, and the Button uses it as its target graphic.
        Image image = prefab.AddComponent<Image>();
        prefab.AddComponent<Button>().targetGraphic = image;
        prefab.AddComponent<CanvasGroup>();
        CardView card = prefab.AddComponent<CardView>();

        card.playerImage = Ui.Image(prefab.transform, "PlayerImage");
        card.imagePosition = card.playerImage.gameObject.AddComponent<ImagePosition>();
        // These are the same ODI and IPL placements that CardImagePosition sets for the scene's
        // card views.
        card.imagePosition.imageSizeScaleODI = new ImageSizeScale { position = new Vector2(0, 60), size = new Vector2(180, 180) };
        card.imagePosition.imageSizeScaleIPL = new ImageSizeScale { position = new Vector2(0, 70), size = new Vector2(160, 200) };
        card.teamFlagImage = Ui.Image(prefab.transform, "TeamFlag");

        GameObject data = Ui.Node(prefab.transform, "CardData", false);
        card.dataLayoutGameObject = data;
        card.cardNameText = Ui.Text(data.transform, "Name");
        card.cardTypeText = Ui.Text(data.transform, "Type");
        // propertyViews[i] is the row for stats[i], so index 6 is Wickets and index 9 is Economy.
        string[] stats = { "Matches", "Runs", "Average", "HighScore", "Hundreds", "Fifties", "Wickets", "BestBowling", "BowlingAverage", "Economy" };
        card.propertyViews = stats.Select(stat => StatRow(data.transform, stat)).ToArray();

        HighLightColor highlight = Ui.Add<HighLightColor>(prefab.transform, "Highlight", false);
        highlight.border = Ui.Image(highlight.transform, "Border");
        highlight.shadow = Ui.Image(highlight.transform, "Shadow");
        highlight.spriteODI = Ui.Sprite("Highlight ODI");
        highlight.spriteIPL = Ui.Sprite("Highlight IPL");
        highlight.shadowSpriteODI = Ui.Sprite("Shadow ODI");
        highlight.shadowSpriteIPL = Ui.Sprite("Shadow IPL");
        card.cardHighlightImage = highlight;

        GameObject banner = Ui.Node(prefab.transform, "SelectedAttribute", false);
        card.selectedAttributeText = Ui.Text(banner.transform, "Text");
        card.showCardInZoomModedPositionAnimationCurve = AnimationCurve.Linear(0, 0, 1, 1);
        // The zoom scale curve runs from 1 to 1.5, while the position curve runs from 0 to 1.
        card.showCardInZoomModedScaleAnimationCurve = AnimationCurve.Linear(0, 1, 1, 1.5f);
        // A win shows a green border with a half-transparent green shadow, and a loss shows the
        // same in red.
        card.winningColorForBorder = Color.green;
        card.winningColorForShadow = new Color(0, 1, 0, 0.5f);
        card.loosingColorForBorder = Color.red;
        card.loosingColorForShadow = new Color(1, 0, 0, 0.5f);
        return card;
    }

    static PropertyView StatRow(Transform parent, string name)
    {
        Button button = Ui.Button(parent, name);
        // The PropertyView and the HighLightColor sit on the row button's own object.
        PropertyView row = button.gameObject.AddComponent<PropertyView>();
        row.propertyName = Ui.Text(button.transform, "Name");
        row.value = Ui.Text(button.transform, "Value");
        HighLightColor highlight = button.gameObject.AddComponent<HighLightColor>();
        // The border reuses the Image already on the button's object, and stays null if there is
        // none.
        highlight.border = button.GetComponent<Image>();
        highlight.shadow = Ui.Image(button.transform, "Shadow");
        return row;
    }

    /// <summary>
    /// ODI or IPL, a room per page of the scroll snap, the player count (multiplayer only) and Next.
    /// Its config starts on the first room, as the first page shows.
    /// </summary>
    static GameObject BuildGameModePanel()
    {
        GameObject prefab = Engine.CreatePrefab("Panel-GameMode");
        prefab.AddComponent<RectTransform>();
        GameModeSelectionPanel panel = prefab.AddComponent<GameModeSelectionPanel>();
        panel.canvasGroup = prefab.AddComponent<CanvasGroup>();
        Image background = Ui.Image(prefab.transform, "Background");
        // The AlphaLerp drives the background image up to an alpha of at most 0.8.
        panel.alphaLerp = background.gameObject.AddComponent<AlphaLerp>();
        panel.alphaLerp.targetImage = background;
        panel.alphaLerp.maxAlpha = 0.8f;

        GameObject window = Ui.Node(prefab.transform, "Window");
        panel.target = window.transform;
        // The window scales from half size to full size along a linear curve.
        panel.fromScale = Vector3.one * 0.5f;
        panel.toScale = Vector3.one;
        panel.scaleCurve = AnimationCurve.Linear(0, 0, 1, 1);
        ToggleGroup matchTypes = window.AddComponent<ToggleGroup>();
        // Both toggles share the window's ToggleGroup, and ODI starts on while IPL starts off.
        panel.odiToggle = Ui.Toggle(window.transform, "ODI", true, matchTypes);
        Ui.Text(panel.odiToggle.transform, "Label", "ODI");
        panel.iplToggle = Ui.Toggle(window.transform, "IPL", false, matchTypes);
        Ui.Text(panel.iplToggle.transform, "Label", "IPL");
        panel.warningText = Ui.Text(window.transform, "Warning", "NOT ENOUGH CARDS IN YOUR DECK");
        panel.deckButton = MatchButton(window.transform, "GoToDeckButton", "GO TO DECK");

        panel.mainLayout = Ui.Node(window.transform, "Rooms");
        ScrollRect scroll = Ui.Add<ScrollRect>(panel.mainLayout.transform, "RoomScroll");
        scroll.content = (RectTransform)Ui.Node(scroll.transform, "Content").transform;
        // The scroll's content is also stored as contentRectTransform, and the ScrollSnap sits on
        // the same object as the ScrollRect.
        panel.contentRectTransform = scroll.content;
        panel.scrollSnap = scroll.gameObject.AddComponent<ScrollSnap>();
        for (int i = 0; i < rooms.Length; i++)
        {
            Button roomButton = Ui.Button(scroll.content, "Room " + (i + 1));
            GameRoomDetails room = roomButton.gameObject.AddComponent<GameRoomDetails>();
            // A room's id is its index in rooms. For example, i = 2 gives "Room 3": PRO, 15 cards,
            // prize 1000.
            room.id = i;
            room.roomName = rooms[i].name;
            room.nuumberOfcards = rooms[i].cards;
            room.prize = rooms[i].prize;
            room.roomBg = roomButton;
            room.roomNameText = Ui.Text(roomButton.transform, "Name");
            room.coinsText = Ui.Text(roomButton.transform, "Coins");
            room.numberOfCardsText = Ui.Text(roomButton.transform, "Cards");
            // The coin icon comes first and the card icon second.
            room.roomDetailsImages = new[] { Ui.Image(roomButton.transform, "CoinIcon"), Ui.Image(roomButton.transform, "CardIcon") };
        }
        // The arrow buttons call PreviousScreen and NextScreen on the panel's ScrollSnap.
        MatchButton(panel.mainLayout.transform, "PreviousRoomButton", "<", panel.scrollSnap, "PreviousScreen");
        MatchButton(panel.mainLayout.transform, "NextRoomButton", ">", panel.scrollSnap, "NextScreen");
        // For i from 0 to 2 this builds "2PlayersButton" to "4PlayersButton", labeled "2 PLAYERS"
        // to "4 PLAYERS". Each passes i to TotalPlayers, so the argument is the player count minus
        // 2.
        panel.numberOfPlayersButtons = Enumerable.Range(0, 3).Select(i => MatchButton(panel.mainLayout.transform, (i + 2) + "PlayersButton", (i + 2) + " PLAYERS", panel, "TotalPlayers", i)).ToArray();

        // The next and back buttons get no handler here; they are only stored on the panel.
        panel.onNext = MatchButton(window.transform, "NextButton", "NEXT");
        panel.onBeck = MatchButton(window.transform, "BackButton", "BACK");
        // The first room sets the minimum and the starting config: 5 cards, a bet of 100 and 2
        // players. gameConfig must already exist on the component.
        panel.MINIMUM_CARDS = rooms[0].cards;
        panel.gameConfig.numberOfCards = rooms[0].cards;
        panel.gameConfig.betValue = rooms[0].prize;
        panel.gameConfig.numberOfPlayers = 2;
        return prefab;
    }

    static GameObject BuildGameOverPanel()
    {
        GameObject prefab = Engine.CreatePrefab("Panel-Over");
        prefab.AddComponent<RectTransform>();
        GameOverView over = prefab.AddComponent<GameOverView>();
        Ui.Image(prefab.transform, "Background");
        // The "Rays" CanvasGroup is stored as over.animation, with its image as a child.
        over.animation = Ui.Add<CanvasGroup>(prefab.transform, "Rays");
        Ui.Image(over.animation.transform, "Image");

        GameObject window = Ui.Node(prefab.transform, "Window");
        over.targetWindowTransform = window.transform;
        over.title = Ui.Text(window.transform, "Title");
        over.cupimageTransform = Ui.Image(window.transform, "Cup").transform;
        over.starsParent = Ui.Node(window.transform, "Stars").transform;
        // Three star images are added under starsParent.
        for (int i = 0; i < 3; i++)
            Ui.Image(over.starsParent, "Star " + (i + 1));
        // The win coins group holds both the label and the amount texts.
        over.winCoinsGameObject = Ui.Node(window.transform, "WinCoins", false);
        over.winCoinsLabel = Ui.Text(over.winCoinsGameObject.transform, "Label");
        over.winCoins = Ui.Text(over.winCoinsGameObject.transform, "Coins");
        over.winCards = Ui.Text(window.transform, "WinCards");
        over.lostCards = Ui.Text(window.transform, "LostCards");
        // The home, play again and share buttons call their handlers on the GameOverView.
        over.homeButton = MatchButton(window.transform, "HomeButton", "HOME", over, "OnHomeScreen");
        over.playAgain = MatchButton(window.transform, "PlayAgainButton", "PLAY AGAIN", over, "OnPlayAgain");
        over.shareButton = MatchButton(window.transform, "ShareButton", "SHARE", over, "OnShare");
        over.scaleAnimationCurve = AnimationCurve.Linear(0, 0, 1, 1);
        // The cup grows past full size to 1.2 at 0.7 of the animation, then settles at 1.
        over.cupScaleAnimationCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.7f, 1.2f), new Keyframe(1, 1));
        over.starsScaleAnimationCurve = AnimationCurve.Linear(0, 0, 1, 1);
        over.animationImagesAlphaAnimationCurve = AnimationCurve.Linear(0, 0, 1, 1);
        return prefab;
    }

    /// <summary>
    /// Slides in from the left; its buttons answer once it has arrived (the CanvasGroup starts
    /// non-interactable).
    /// </summary>
    static GameObject BuildGamePausePanel()
    {
        GameObject prefab = Engine.CreatePrefab("Panel-GamePause");
        prefab.AddComponent<RectTransform>();
        SettingViewForGame pause = prefab.AddComponent<SettingViewForGame>();
        prefab.AddComponent<CanvasGroup>().interactable = false;
        pause.alphaImage = Ui.Image(prefab.transform, "Overlay");

        GameObject window = Ui.Node(prefab.transform, "Window");
        pause.rt = (RectTransform)window.transform;
        // The window moves from 800 left of center to the center and grows from 400x300 to
        // 600x450. The overlay alpha rises to 0.7.
        pause.fromPosition = new Vector2(-800, 0);
        pause.targetPosition = Vector2.zero;
        pause.fromSize = new Vector2(400, 300);
        pause.targetSize = new Vector2(600, 450);
        pause.posAnimationCurve = AnimationCurve.Linear(0, 0, 1, 1);
        pause.sizeAnimationCurve = AnimationCurve.Linear(0, 0, 1, 1);
        pause.alpha = AnimationCurve.Linear(0, 0, 1, 0.7f);
        // All three buttons call their handlers on the SettingViewForGame and are also stored on
        // it.
        pause.onResume = MatchButton(window.transform, "ResumeButton", "RESUME", pause, "OnResume");
        pause.onRestart = MatchButton(window.transform, "RestartButton", "RESTART", pause, "OnRestart");
        pause.onHome = MatchButton(window.transform, "HomeButton", "HOME", pause, "OnHome");
        // The two sliders get no label text, unlike those in the settings prefab.
        pause.gameSoundSlider = Ui.Slider(window.transform, "Sound");
        pause.gameMusicSlider = Ui.Slider(window.transform, "Music");
        return prefab;
    }
}

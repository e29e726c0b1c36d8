/*
 * Builds the home part: the sound, reward, ad, Facebook and store managers as roots, then the home
 * screen, the daily reward view, and two prefabs registered under names. BuildHome runs these in a
 * fixed order and ends by moving the canvas behind the roots built so far. The RewardCoins table
 * feeds both the RewardManager and the rows of the reward view, so they list the same days.
 * Buttons are wired by naming a handler on a target component, and HomeButton gives each one a
 * label text.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The home part of scene 1: the service managers (sound, daily reward, ads, Facebook, store),
/// the home screen (the first screen shown) with its help panel, the daily reward view, and the
/// settings and user name prefabs.
/// </summary>
public static partial class GameScene
{
    /// <summary>
    /// One amount per day, with day n at index n-1, so day 1 gives 50 and day 7 gives 500. The
    /// length of seven sets how many reward rows and TODAY markers are built.
    /// </summary>
    static readonly int[] RewardCoins = { 50, 100, 150, 200, 250, 300, 500 };

    /// <summary>
    /// The managers are built before the screens, so the canvas move at the end places the canvas
    /// after them.
    /// </summary>
    static partial void BuildHome()
    {
        BuildHomeManagers();
        BuildHomeScreen();
        BuildRewardView();
        // Both prefabs are registered with Resources under these names, not placed in the scene.
        Resources.Register("Panel-SettingPopup 1", BuildSettingPopupPrefab());
        Resources.Register("UserNameWindow", BuildUserNameWindowPrefab());

        // The home screen starts active and reads the card database and the managers when it is
        // enabled, so the canvas is activated after the managers built so far, as the script
        // execution order of the game's project has it.
        roots.Remove(Canvas.gameObject);
        // Remove takes the canvas out of roots if it is there, and Add appends it, leaving it
        // after every root added above.
        roots.Add(Canvas.gameObject);
    }

    static void BuildHomeManagers()
    {
        GameObject soundRoot = Root("SoundManager");
        SoundManager sound = soundRoot.AddComponent<SoundManager>();
        sound.musicSource = soundRoot.AddComponent<AudioSource>();
        // Each AddComponent call adds a new AudioSource, so music and sound effects get separate
        // sources on one object.
        sound.soundSource = soundRoot.AddComponent<AudioSource>();
        // The background music clip is given a length of 60, and short effects such as the button
        // tap 0.1.
        sound.mainMenuBgm = Clip("MainMenuBgm", 60f);
        sound.buttonTap = Clip("ButtonTap", 0.1f);
        sound.swishedIn = Clip("SwishedIn", 0.3f);
        sound.swishedOut = Clip("SwishedOut", 0.3f);
        sound.zoom = Clip("Zoom", 0.4f);
        sound.impact = Clip("Impact", 0.3f);
        sound.pageTurn = Clip("PageTurn", 0.3f);
        sound.toggle = Clip("Toggle", 0.1f);
        sound.winning = Clip("Winning", 2f);
        sound.loosing = Clip("Loosing", 2f);

        // RewardManager receives the RewardCoins array itself, the same instance the reward view
        // rows are built from.
        Root("RewardManager").AddComponent<RewardManager>().rewardCoins = RewardCoins;
        Root("AdManager").AddComponent<AdManager>().gameId = "cricket-card-game";
        Root("FBManager").AddComponent<FBManager>().rewardCoins = 50;
        Root("IAPManager").AddComponent<IAPManager>();
    }

    /// <summary>
    /// Creates a clip object with only its name and length set.
    /// </summary>
    static AudioClip Clip(string name, float length)
    {
        return new AudioClip { name = name, length = length };
    }

    static void BuildHomeScreen()
    {
        GameObject screen = Ui.Node(Canvas, "Panel - Home");
        HomeMediator mediator = screen.AddComponent<HomeMediator>();
        HomeView view = screen.AddComponent<HomeView>();
        // The one mediator is stored both in the view and in UI.homeMediator.
        view.homeMediator = mediator;
        UI.homeMediator = mediator;

        CoinAndCardBudgetCount header = Ui.Add<CoinAndCardBudgetCount>(screen.transform, "Header");
        // The coin and card buttons call OnCoinPlusClicked and OnCardsPlusClicked on the view.
        // Their count texts are children of those buttons.
        header.coinButton = Ui.Button(header.transform, "CoinButton", view, "OnCoinPlusClicked");
        header.cardButton = Ui.Button(header.transform, "CardButton", view, "OnCardsPlusClicked");
        header.coinText = Ui.Text(header.coinButton.transform, "Coins");
        header.cardText = Ui.Text(header.cardButton.transform, "Cards");
        mediator.coinAndCardBudgetCount = header;

        HomeButton(screen, "PlayButton", "PLAY", view, "OnPlayClicked");
        HomeButton(screen, "DeckButton", "DECK", view, "OnDeckClicked");
        HomeButton(screen, "AllCardsButton", "ALL CARDS", view, "OnAllCardsClicked");
        HomeButton(screen, "ShopButton", "SHOP", view, "OnShopClick");
        HomeButton(screen, "SettingsButton", "SETTINGS", view, "OnSettingClicked");
        HomeButton(screen, "HelpButton", "HELP", view, "OnHelpClicked");
        HomeButton(screen, "RateUsButton", "RATE US", view, "OnRateUsClicked");
        HomeButton(screen, "TwitterButton", "TWITTER", view, "OnTwiterClicked");
        HomeButton(screen, "FacebookButton", "FACEBOOK", view, "OnFbClicked");
        HomeButton(screen, "AdsButton", "FREE CARD OR COINS", view, "OnAdsClick");
        // The No Ads button is the only one kept. HomeButton returns it, and its GameObject is
        // stored in view.goNoAds.
        view.goNoAds = HomeButton(screen, "NoAdsButton", "NO ADS", view, "OnRemoveAdsClick").gameObject;

        HelpManager help = screen.AddComponent<HelpManager>();
        help.helpPanel = Ui.Node(screen.transform, "HelpPanel", false);
        Ui.Text(help.helpPanel.transform, "HelpText", "PLAY: A MATCH AGAINST THE COMPUTER OR FRIENDS NEARBY. DECK: YOUR ODI AND IPL DECKS. "
            + "ALL CARDS: YOUR COLLECTION. SHOP: CARD PACKS AND COINS. COME BACK EVERY DAY FOR A REWARD.");
        // The close button sits inside the help panel and calls OnCloseHelp on the HelpManager.
        HomeButton(help.helpPanel, "CloseHelpButton", "CLOSE", help, "OnCloseHelp");
        view.helpManager = help;
    }

    /// <summary>
    /// Adds a child named "Text" with the label to the button and returns the button, so callers
    /// can keep a reference.
    /// </summary>
    static Button HomeButton(GameObject parent, string name, string label, Object target, string method)
    {
        Button button = Ui.Button(parent.transform, name, target, method);
        Ui.Text(button.transform, "Text", label);
        return button;
    }

    static void BuildRewardView()
    {
        RewardView reward = Ui.Add<RewardView>(Canvas, "Panel - Reward", false);
        Ui.Text(reward.transform, "Title", "DAILY REWARD");
        reward.scrollRect = Ui.Add<ScrollRect>(reward.transform, "Days");
        reward.scrollRect.content = (RectTransform)Ui.Node(reward.scrollRect.transform, "Content").transform;
        // goSelecteds is sized from RewardCoins.Length, so index i holds day i+1's TODAY label.
        // For example, i = 2 gives the node "Day 3" with the text "DAY 3: 150 COINS".
        reward.goSelecteds = new GameObject[RewardCoins.Length];
        for (int i = 0; i < RewardCoins.Length; i++)
        {
            GameObject day = Ui.Node(reward.scrollRect.content, "Day " + (i + 1));
            Ui.Text(day.transform, "Coins", "DAY " + (i + 1) + ": " + RewardCoins[i] + " COINS");
            reward.goSelecteds[i] = Ui.Text(day.transform, "Selected", "TODAY").gameObject;
        }
        // The claim button calls OnClaim on the RewardView.
        HomeButton(reward.gameObject, "ClaimButton", "CLAIM", reward, "OnClaim");
        UI.rewardView = reward;
    }

    static GameObject BuildSettingPopupPrefab()
    {
        GameObject prefab = Engine.CreatePrefab("Panel-SettingPopup 1");
        prefab.AddComponent<RectTransform>();
        SettingView setting = prefab.AddComponent<SettingView>();
        // The controls answer once the window has slid in.
        prefab.AddComponent<CanvasGroup>().interactable = false;
        setting.alphaImage = Ui.Image(prefab.transform, "Background");
        setting.rt = (RectTransform)Ui.Node(prefab.transform, "Window").transform;
        // The window slides from 800 left of center to the center while growing from 200x150 to
        // 600x450, both along linear 0-to-1 curves. The background alpha curve ends at 0.8.
        setting.fromPosition = new Vector2(-800, 0);
        setting.targetPosition = Vector2.zero;
        setting.posAnimationCurve = AnimationCurve.Linear(0, 0, 1, 1);
        setting.fromSize = new Vector2(200, 150);
        setting.targetSize = new Vector2(600, 450);
        setting.sizeAnimationCurve = AnimationCurve.Linear(0, 0, 1, 1);
        setting.alpha = AnimationCurve.Linear(0, 0, 1, 0.8f);

        Transform window = setting.rt;
        Ui.Text(window, "Title", "SETTINGS");
        ToggleGroup difficulty = Ui.Add<ToggleGroup>(window, "Difficulty");
        // Three toggles share one ToggleGroup, with index 0 Easy, 1 Medium and 2 Hard, and none
        // starts on. ToUpper turns the labels into EASY, MEDIUM and HARD.
        setting.gameDifficultyToggle = new Toggle[3];
        string[] modes = { "Easy", "Medium", "Hard" };
        for (int i = 0; i < modes.Length; i++)
        {
            setting.gameDifficultyToggle[i] = Ui.Toggle(difficulty.transform, modes[i], false, difficulty);
            Ui.Text(setting.gameDifficultyToggle[i].transform, "Label", modes[i].ToUpper());
        }
        setting.gameSoundSlider = Ui.Slider(window, "SoundSlider");
        Ui.Text(setting.gameSoundSlider.transform, "Label", "SOUND");
        setting.gameMusicSlider = Ui.Slider(window, "MusicSlider");
        Ui.Text(setting.gameMusicSlider.transform, "Label", "MUSIC");
        // The back button sits inside the window and calls OnBack on the SettingView.
        HomeButton(window.gameObject, "BackButton", "BACK", setting, "OnBack");
        return prefab;
    }

    static GameObject BuildUserNameWindowPrefab()
    {
        GameObject prefab = Engine.CreatePrefab("UserNameWindow");
        prefab.AddComponent<RectTransform>();
        UserNameWindow window = prefab.AddComponent<UserNameWindow>();
        Ui.Text(prefab.transform, "Title", "ENTER YOUR NAME");
        // The name input and the OK button are built directly on the prefab root, and the button
        // calls OnOkClicked on the UserNameWindow.
        window.nameInputField = Ui.Input(prefab.transform, "NameInput");
        HomeButton(prefab, "OkButton", "OK", window, "OnOkClicked");
        return prefab;
    }
}

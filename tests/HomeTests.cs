/*
 * Drives the game's home screen through TestGame, which starts the scene, runs typed commands
 * (type, click, key, wait, send) and can restart it. Each test starts fresh, acts through named UI
 * objects, then checks pop-up titles, active screens, coins, PlayerPrefs or the log. Restart is
 * used as a save check: values asserted after it must have been stored, not just held in memory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Soomla.Store;
using UnityEngine;
using Xunit;

/// <summary>
/// The home screen's jobs through the scene: name window, screen switch, settings, daily reward,
/// help, shop purchase, ads, Facebook, links and quit; plus the rules they rest on.
/// </summary>
public class HomeTests
{
    /// <summary>
    /// activeSelf on this object tells whether the home screen is showing.
    /// </summary>
    static GameObject Home { get { return UIManager.instance.homeMediator.gameObject; } }
    /// <summary>
    /// Last() throws when no pop-up is open, so this is read only after an action that should open
    /// one.
    /// </summary>
    static string LastPopUpTitle { get { return UIManager.instance.currentPopups.Last().titleText.text; } }

    #region Name window

    [Fact]
    public void NameWindowSavesTheTypedName()
    {
        // A fresh start has no saved name, which is why the name window is expected at once.
        TestGame.Start();
        Assert.NotNull(GameObject.Find("UserNameWindow(Clone)"));
        TestGame.Do("type NameInput Sachin");
        TestGame.Do("click OkButton");
        Assert.Null(GameObject.Find("UserNameWindow(Clone)"));

        // After the restart the name must come back from saved data, and the window must not open
        // again.
        TestGame.Restart();
        Assert.Equal("Sachin", CardDatabase.instance.Name);
        Assert.Null(GameObject.Find("UserNameWindow(Clone)"));
    }

    [Fact]
    public void NameWindowRefusesAnEmptyName()
    {
        TestGame.Start();
        // The input is only spaces, so whitespace counts as empty; the name keeps its default
        // "YOU".
        TestGame.Do("type NameInput   ");
        TestGame.Do("click OkButton");
        Assert.Equal("Opps", LastPopUpTitle);
        Assert.Equal("YOU", CardDatabase.instance.Name);
        Assert.NotNull(GameObject.Find("UserNameWindow(Clone)"));
    }

    #endregion

    #region Screens

    [Fact]
    public void PlayWithEmptyDecksOffersAllCardsAndEscapeComesBack()
    {
        TestGame.Start();
        TestGame.Do("click PlayButton");
        // With no cards in the decks, Play opens this pop-up, and its Yes leads to the all-cards
        // screen.
        Assert.Equal("Opps", LastPopUpTitle);
        TestGame.Do("click Yes");
        // The wait lets the screen switch finish before activeSelf is checked.
        TestGame.Do("wait 4");
        Assert.False(Home.activeSelf);
        Assert.True(UIManager.instance.allCardsMediator.gameObject.activeSelf);

        TestGame.Do("key Escape");
        TestGame.Do("wait 4");
        Assert.True(Home.activeSelf);
        Assert.False(UIManager.instance.allCardsMediator.gameObject.activeSelf);
    }

    [Fact]
    public void EscapeOnHomeAsksToQuit()
    {
        TestGame.Start();
        TestGame.Do("key Escape");
        Assert.Equal("Quit", LastPopUpTitle);
        TestGame.Do("click Yes");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void RateUsAndTwitterOpenTheirAddresses()
    {
        TestGame.Start();
        List<string> urls = new List<string>();
        // Collects each URL the game opens. The listener is removed in finally, so a failing click
        // can't leave it attached for later tests.
        Action<string> listener = urls.Add;
        Application.onOpenURL += listener;
        try
        {
            TestGame.Do("click RateUsButton");
            TestGame.Do("click TwitterButton");
        }
        finally
        {
            Application.onOpenURL -= listener;
        }
        Assert.Equal("https://play.google.com/store/apps/details?id=com.example.cardgame&hl=en", urls[0]);
        // The tweet text is the store address URL-encoded, and it is compared ignoring case
        // because escaped hex digits may be upper or lower case.
        Assert.StartsWith("http://twitter.com/intent/tweet?text=https%3a%2f%2fplay.google.com", urls[1], StringComparison.OrdinalIgnoreCase);
    }

    #endregion

    #region Settings

    [Fact]
    public void SettingsSaveDifficultyAndVolumes()
    {
        TestGame.Start();
        TestGame.Do("click SettingsButton");
        TestGame.Do("click Medium");
        // send calls the slider's value setter directly. The volumes change at once, and the
        // restart below checks that they were saved.
        TestGame.Do("send SoundSlider set_value 0.25");
        TestGame.Do("send MusicSlider set_value 0.5");
        Assert.Equal(0.25f, SoundManager.Instance.soundSource.volume);
        Assert.Equal(0.5f, SoundManager.Instance.musicSource.volume);
        TestGame.Do("click BackButton");
        // The "(Clone)" name finds the pop-up instance, so this checks that it was destroyed, not
        // merely hidden.
        Assert.Null(GameObject.Find("Panel-SettingPopup 1(Clone)"));

        TestGame.Restart();
        Assert.Equal(GameDifficultyMode.Medium, CardDatabase.instance.GameDifficulty);
        Assert.Equal(0.25f, SoundManager.Instance.soundSource.volume);
        Assert.Equal(0.5f, SoundManager.Instance.musicSource.volume);
    }

    #endregion

    #region Daily reward

    [Fact]
    public void RewardIsClaimedAndItsIndexMovesOn()
    {
        TestGame.Start();
        // The date is set before the restart so that the start-up check finds a reward due.
        GameData.Instance.LastRewardDate = DateTime.Now.AddDays(-2);
        TestGame.Restart();
        // Coins are read after the restart, so the expected +50 is the first reward alone, paid at
        // index 0, which then moves to 1.
        int coins = CardDatabase.instance.Coins;
        Assert.True(UIManager.instance.rewardView.gameObject.activeSelf);

        TestGame.Do("click ClaimButton");
        Assert.False(UIManager.instance.rewardView.gameObject.activeSelf);
        Assert.Equal(coins + 50, CardDatabase.instance.Coins);
        Assert.Equal(1, GameData.Instance.RewardIndex);
        Assert.Equal("THANK YOU", LastPopUpTitle);

        TestGame.Restart();
        Assert.False(UIManager.instance.rewardView.gameObject.activeSelf);
        Assert.Equal(coins + 50, CardDatabase.instance.Coins);
    }

    [Fact]
    public void RewardComesOnlyAfterADay()
    {
        TestGame.Start();
        // A new player's first start begins the count.
        Assert.False(UIManager.instance.rewardView.gameObject.activeSelf);
        // 23 hours keeps the view hidden and 25 shows it, so the threshold lies between them.
        // CheckForReward is called directly instead of restarting.
        GameData.Instance.LastRewardDate = DateTime.Now.AddHours(-23);
        RewardManager.Instance.CheckForReward();
        Assert.False(UIManager.instance.rewardView.gameObject.activeSelf);
        GameData.Instance.LastRewardDate = DateTime.Now.AddHours(-25);
        RewardManager.Instance.CheckForReward();
        Assert.True(UIManager.instance.rewardView.gameObject.activeSelf);
    }

    [Fact]
    public void RewardIndexWrapsAfterTheLastDay()
    {
        TestGame.Start();
        int coins = CardDatabase.instance.Coins;
        // Index 6 pays 500 and wraps RewardIndex back to 0, so indices run from 0 to 6.
        GameData.Instance.RewardIndex = 6;
        RewardManager.Instance.GiveReward();
        Assert.Equal(coins + 500, CardDatabase.instance.Coins);
        Assert.Equal(0, GameData.Instance.RewardIndex);
    }

    #endregion

    #region Help

    [Fact]
    public void HelpShowsTheFirstTimeAndWheneverAsked()
    {
        TestGame.Start();
        HelpManager help = HomeView.instance.helpManager;
        // The first CheckHelp for screen 0 opens the panel after a short delay. The same call
        // after closing shows nothing, while HelpButton opens it anyway.
        help.CheckHelp(0, false);
        TestGame.Do("wait 0.1");
        Assert.True(help.helpPanel.activeSelf);
        TestGame.Do("click CloseHelpButton");
        Assert.False(help.helpPanel.activeSelf);

        help.CheckHelp(0, false);
        TestGame.Do("wait 0.1");
        Assert.False(help.helpPanel.activeSelf);
        TestGame.Do("click HelpButton");
        Assert.True(help.helpPanel.activeSelf);
    }

    #endregion

    #region Shop, ads and Facebook

    [Fact]
    public void RemoveAdsIsCancelledUnpaidAndDoneWhenPaid()
    {
        TestGame.Start();
        TestGame.Do("click NoAdsButton");
        // Unpaid, the purchase is cancelled: the button stays and IsNoAdPurchase remains 0.
        Assert.Contains("StoreEvent : onMarketPurchaseCancelled", TestGame.Log);
        Assert.True(HomeView.instance.goNoAds.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("IsNoAdPurchase", 0));

        // SetPaid marks the item as paid, so the next click completes the purchase.
        SoomlaStore.SetPaid("remove_ad");
        TestGame.Do("click NoAdsButton");
        Assert.Contains("StoreEvent : onItemPurchased", TestGame.Log);
        Assert.False(HomeView.instance.goNoAds.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("IsNoAdPurchase", 0));
        Assert.Equal("THANK YOU", LastPopUpTitle);
    }

    [Fact]
    public void WatchedAdGivesACardOrFiftyCoins()
    {
        TestGame.Start();
        int coins = CardDatabase.instance.Coins;
        int cards = CardDatabase.instance.TotalCards;
        TestGame.Do("click AdsButton");
        Assert.Equal("THANK YOU", LastPopUpTitle);
        // ^ is exclusive or: exactly one of the two rewards is given, never both and never
        // neither.
        Assert.True(CardDatabase.instance.Coins == coins + 50 ^ CardDatabase.instance.TotalCards == cards + 1);
    }

    [Fact]
    public void ResultScreenForcesAnAdThatOffersFiftyCoinsUnlessAdsAreRemoved()
    {
        TestGame.Start();
        int coins = CardDatabase.instance.Coins;
        ShowLostResult();
        Assert.Equal("Hurray", LastPopUpTitle);
        TestGame.Do("click Yes");
        Assert.Equal(coins + 50, CardDatabase.instance.Coins);

        // Closes the pop-up still open after the reward, so the empty check below concerns only
        // the second result.
        TestGame.Do("click Yes");
        // Setting the pref to 1, as the purchase does, stops the forced ad; the log line shows the
        // ad was skipped.
        PlayerPrefs.SetInt("IsNoAdPurchase", 1);
        ShowLostResult();
        Assert.Empty(UIManager.instance.currentPopups);
        Assert.Contains("No ads sry :)", TestGame.Log);
    }

    static void ShowLostResult()
    {
        // Loads the game-over panel and parents it under the gameplay mediator, with
        // worldPositionStays false so it takes the parent's layout.
        GameObject over = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Panel-Over"));
        over.transform.SetParent(UIManager.instance.gamePlayMediator.transform, false);
        over.GetComponent<GameOverView>().Show(new GameConfig(BetType.NoBet, 0, GameDifficultyMode.Easy, GameMode.PlayWithAI, MatchType.ODI, 5),
            false, new GameResult(0, new Player[1]));
        // The second lets the panel's ad prompt appear before the caller checks pop-ups.
        TestGame.Do("wait 1");
    }

    [Fact]
    public void FacebookLoginConnectsThenAShareEarnsCoins()
    {
        TestGame.Start();
        TestGame.Do("click FacebookButton");
        // The first Yes logs in. After the restart the connection persists, and the same button
        // offers SHARE instead.
        TestGame.Do("click Yes");
        Assert.True(CardDatabase.instance.IsFBconnected);

        TestGame.Restart();
        Assert.True(CardDatabase.instance.IsFBconnected);
        TestGame.Do("click FacebookButton");
        Assert.Equal("SHARE", UIManager.instance.currentPopups.Last().yesText.text);
        // Coins are read just before the share, so the +50 seen after the restart is the share
        // reward, and it was saved.
        int coins = CardDatabase.instance.Coins;
        TestGame.Do("click Yes");
        Assert.Contains(TestGame.Log, line => line.StartsWith("FB.ShareLink: https://play.google.com/"));
        Assert.Equal("THANK YOU", LastPopUpTitle);
        TestGame.Do("click Yes");

        TestGame.Restart();
        Assert.Equal(coins + 50, CardDatabase.instance.Coins);
    }

    [Fact]
    public void OnlineButtonsNeedAConnection()
    {
        TestGame.Start();
        // Reachability is cut only around the click and restored in finally, so later tests stay
        // online. No call beginning with "FB." may be logged.
        Application.internetReachability = NetworkReachability.NotReachable;
        try
        {
            TestGame.Do("click FacebookButton");
        }
        finally
        {
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }
        Assert.Equal("No Connection !", LastPopUpTitle);
        Assert.DoesNotContain(TestGame.Log, line => line.StartsWith("FB."));
    }

    #endregion
}

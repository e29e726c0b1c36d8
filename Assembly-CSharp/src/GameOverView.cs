/*
 * Runs the end-of-match results window: the title, a win or loss animation, coin and card tallies,
 * then the coin payout or bet deduction saved through CardDatabase. Show resets the labels and
 * picks the title and branch. The win path scales the window, stars, cup and glow in turn before
 * counting up the totals, while the loss path only scales the window. Both paths enable the exit
 * buttons, disconnect in multiplayer and offer a rewarded video, and isGiveReward links that video
 * to AdManager's watched event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;


public class GameOverView : MonoBehaviour {
    public Text title;
    public Transform cupimageTransform;
    public Transform starsParent;
    public CanvasGroup animation;
    public Button homeButton;
    public Button playAgain;
    public Button shareButton;

    public Text winCoinsLabel;
    public Text winCoins;
    public Text winCards;
    public Text lostCards;
    public GameObject winCoinsGameObject;
    public Transform targetWindowTransform;
    public AnimationCurve scaleAnimationCurve;
    public AnimationCurve cupScaleAnimationCurve;
    public AnimationCurve starsScaleAnimationCurve;
    public AnimationCurve animationImagesAlphaAnimationCurve;
    public GameConfig gameConfig;
    public bool isWin;
    public bool isTie;
    public PlayerWithCard yourProfile;
    /// <summary>
    /// false means the video that just finished was the one forced after the match; true means it
    /// was the optional video that pays 50 coins.
    /// </summary>
    bool isGiveReward;

    private void OnEnable()
    {
        AdManager.onRewardedVideoAdWatched += AdManager_onRewardedVideoAdWatched;
    }
    private void Update()
    {
        // Rotate takes degrees, so the glow turns one degree per second.
        animation.transform.Rotate(Vector3.forward, Time.deltaTime);
    }

    private void OnDisable()
    {
        AdManager.onRewardedVideoAdWatched -= AdManager_onRewardedVideoAdWatched;
    }

    /// <summary>
    /// Chains the two videos: after the forced video a prompt offers the paid one, and after the
    /// paid one the coins are granted.
    /// </summary>
    private void AdManager_onRewardedVideoAdWatched()
    {
        if(isGiveReward)
        {
            StartCoroutine(WaitAndGiveCoin());
        }
        else
        {
            StartCoroutine(WaitAndShowVideoAdPopUp());
        }
        
    }
    IEnumerator WaitAndShowVideoAdPopUp()
    {
        // Acts one frame after the ad event rather than inside its callback.
        yield return null;
        VideoAdPopUp();
    }

    IEnumerator WaitAndGiveCoin()
    {
        yield return null;
        Debug.Log("AdManager_onRewardedVideoAdWatched " + CardDatabase.instance.Coins);
        // The reward is saved at once, so it persists even if the window is left right away.
        CardDatabase.instance.Coins += 50;
        CardDatabase.instance.SaveOtherGameData();
        Debug.Log("AdManager_onRewardedVideoAdWatched " + CardDatabase.instance.Coins);
        UIManager.instance.Show("THANK YOU", "You got 50 coins.", ()=> { }, "OK");
    }

    public void Show (GameConfig gameConfig,bool isWin,GameResult result) {

       
        SoundManager.Instance.StopInGameSound();
        winCoins.text = "0";
        winCards.text = "0";
        lostCards.text ="0";
        this.gameConfig = gameConfig;
        this.isWin = isWin;
        targetWindowTransform.localScale = Vector3.one * scaleAnimationCurve.Evaluate(0);
        cupimageTransform.localScale = Vector3.one * cupScaleAnimationCurve.Evaluate(0);
        animation.alpha = animationImagesAlphaAnimationCurve.Evaluate(0);
        homeButton.gameObject.SetActive(false);
        playAgain.gameObject.SetActive(false);
        shareButton.gameObject.SetActive(false);
        gameObject.SetActive(true);

        // More than one player in the result means a shared win, so a winning flag then reads as a
        // tie; a loss reads the same either way.
        if(result.players.Count()==1)
        {
            title.text = isWin == true ? "VICTORY" : "GAME LOST";
            isTie = false;
        }
        else
        {
            title.text = isWin == true ? "GAME TIE" : "GAME LOST";
            isTie = true;
        }

        

        if (isWin)
        {
            SoundManager.Instance.PlayWinningSound();
            StartCoroutine(PlayWinAnimation());
        }
        else
        {
            SoundManager.Instance.PlayLoosingSound();
            StartCoroutine(PlayLoseAnimation());
        }
    }

    IEnumerator PlayWinAnimation()
    {
        yield return 0;
        float time = 0;
        int betValue = 0;
        winCoinsLabel.text = "WON COINS";
        betValue = (gameConfig.betType==BetType.Bet) ? gameConfig.betValue : 0;
        Debug.Log("config bet value " + gameConfig.betValue);
        Debug.Log("betvalue " + betValue);
        Debug.Log(gameConfig.betType);
        // The pot is the bet times the number of players, and a non-Bet game pays 0. Example: bet
        // 100 with 4 players gives 400, so a win pays 360 (90%) and a tie pays 200. Tie halving is
        // integer division, so an odd pot drops the remainder.
        betValue *= gameConfig.numberOfPlayers;
        Debug.Log("no. of players " + gameConfig.numberOfPlayers);
        Debug.Log("total betvalue " + betValue);  
        if(isTie)
        {
            betValue = betValue / 2;
        }
        else
        {
            betValue = (int)(betValue * 0.9f);
        }
        Debug.Log("final betvalue" + betValue);
        
        // Each phase advances time by three times the frame time, about a third of a second:
        // window and stars, then cup, then glow, then a one-second pause.
        while (time <= 1)
        {  
            targetWindowTransform.localScale = Vector3.one * scaleAnimationCurve.Evaluate(time);
            starsParent.localScale = Vector3.one * starsScaleAnimationCurve.Evaluate(time);
            yield return 0;
            time += Time.deltaTime * 3f;
        }

        targetWindowTransform.localScale = Vector3.one * scaleAnimationCurve.Evaluate(1);

        yield return 0;

        time = 0f;

        while (time <= 1)
        {
            cupimageTransform.localScale = Vector3.one * cupScaleAnimationCurve.Evaluate(time);
            yield return 0;
            time += Time.deltaTime * 3f;
        }

        yield return 0;
        time = 0;

        while (time <= 1)
        {
            animation.alpha = animationImagesAlphaAnimationCurve.Evaluate(time);
            yield return 0;
            time += Time.deltaTime * 3f;
        }

        yield return 0;
        yield return new WaitForSeconds(1);

        time = 0;
        int wincoin = betValue;
        // Card counts come from GameManager's multiplayer win and loss lists and are only
        // displayed here; the cards are committed in GotoHomeScreen or GotoPlayAgain.
        int cardsWin = GameManager.instance.winCardsOnMultiplayerGame.Count;
        int cardsLost = GameManager.instance.LooseCardsOnMultiplayerGame.Count;

        
        winCoinsGameObject.SetActive(true);
        while (time <= 1)
        {

            // Counts up from zero with rounding each frame. The exact totals are written after the
            // loop because the last step lands at or below 1.
            winCoins.text = Mathf.RoundToInt(Mathf.Lerp(0, wincoin, time)).ToString();
            winCards.text = Mathf.RoundToInt(Mathf.Lerp(0, cardsWin, time)).ToString();
            lostCards.text = Mathf.RoundToInt(Mathf.Lerp(0, cardsLost, time)).ToString();

            yield return 0;
            time += Time.deltaTime * 3f;
        }

        yield return 0;

        winCoins.text = wincoin.ToString();
        winCards.text = cardsWin.ToString();
        lostCards.text = cardsLost.ToString();

        // Coins are credited only after the count-up, while the exit buttons are still hidden.
        CardDatabase.instance.Coins += wincoin;
        CardDatabase.instance.SaveOtherGameData();

        homeButton.gameObject.SetActive(true);
        shareButton.gameObject.SetActive(true);
        // Play Again is offered only against the AI, and multiplayer games disconnect here.
        playAgain.gameObject.SetActive(gameConfig.gameMode == GameMode.PlayWithAI);
        if (gameConfig.gameMode == GameMode.Multiplayer)
        {
            MultiPlayerManager.instance.Disconnect();
        }
        Debug.Log("Showing Force Ad 1");

        ShowForceAd();
    }
    void ShowForceAd()
    {

        // A stored IsNoAdPurchase value of 1 skips every post-match ad, which also skips the
        // 50-coin offer, since that offer is reached only through the forced video's event.
        if (PlayerPrefs.GetInt("IsNoAdPurchase", 0) == 1)
        {
            Debug.Log("No ads sry :)");
            return;
        }
        Debug.Log("Showing Force Ad 2");
        // isGiveReward is cleared first so the watched event leads to the offer popup rather than
        // a payout.
        if (AdManager.Instance.IsRewardedVideoAdAvailable())
        {
            isGiveReward = false;
            AdManager.Instance.ShowRewardedVideoAd();
        }
        else
        {
            Debug.Log("Opssss AD is Not available ! ! ! ");
        }
    }

    void VideoAdPopUp()
    {
        // The offer appears only if another video is available, and its cancel action does
        // nothing.
        if(AdManager.Instance.IsRewardedVideoAdAvailable())
        {
            UIManager.instance.Show("Hurray", "YOU CAN WIN 50 COINS BY WATCHING VIDEO \n DO YOU WANT TO WATCH VIDEO?",
                () =>
                {
                    isGiveReward = true;
                    AdManager.Instance.ShowRewardedVideoAd();
                }, 
                () =>
                {

                }, "OK", "CANCEL");
        }
    }
    IEnumerator PlayLoseAnimation()
    {
        yield return 0;
        float time = 0;

        while (time <= 1)
        {
            targetWindowTransform.localScale = Vector3.one * scaleAnimationCurve.Evaluate(time);
            yield return 0;
            time += Time.deltaTime * 3f;
        }

        targetWindowTransform.localScale = Vector3.one * scaleAnimationCurve.Evaluate(1);

        // Only Bet games charge the player: the bet is subtracted and saved, and 0 coins won is
        // shown. Other games hide the coin row and show card counts only.
        if (gameConfig.betType == BetType.Bet)
       { 
            winCoins.text = 0 + string.Empty;
            winCoinsGameObject.SetActive(true);
            winCards.text = (GameManager.instance.winCardsOnMultiplayerGame.Count).ToString();
            lostCards.text = (GameManager.instance.LooseCardsOnMultiplayerGame.Count).ToString();
            CardDatabase.instance.Coins -= gameConfig.betValue;
            CardDatabase.instance.SaveOtherGameData();
        }
        else
        {
            winCoinsGameObject.SetActive(false);
            winCards.text = (GameManager.instance.winCardsOnMultiplayerGame.Count).ToString();
            lostCards.text = (GameManager.instance.LooseCardsOnMultiplayerGame.Count).ToString();
        }
        


        yield return 0;
        homeButton.gameObject.SetActive(true);
        shareButton.gameObject.SetActive(true);
        playAgain.gameObject.SetActive(gameConfig.gameMode == GameMode.PlayWithAI);
        if (gameConfig.gameMode == GameMode.Multiplayer)
        {
            MultiPlayerManager.instance.Disconnect();
        }

        


        ShowForceAd();
    }

    int WinCoins()
    {
        // Gives ScoreTable the current config, then sums a per-card value for every card in the
        // local player's deck; types outside the four listed add nothing. Example: two Gold and
        // one Silver give 2 × GoldCardValue + SliverCardValue.
        yourProfile = GameManager.instance.FindSpecificPlayer(GameManager.instance.YourProfile);
        int playerWinCoin = 0;
        ScoreTable.SetGameConfig(gameConfig);
        for (int i = 0; i < yourProfile.myDeck.Count; i++)
        {
            switch (yourProfile.myDeck[i].cardType)
            {
                case CardType.Silver:
                    playerWinCoin += ScoreTable.SliverCardValue;
                    break;
                case CardType.Gold:
                    playerWinCoin += ScoreTable.GoldCardValue;
                    break;
                case CardType.Platinum:
                    playerWinCoin += ScoreTable.PlatinumCardValue;
                    break;
                case CardType.Bronze:
                    playerWinCoin += ScoreTable.BronzeCardValue;
                    break;
            }
        }

        return playerWinCoin;
    }
    IEnumerator AnimationOut(Action action)
    {
        float time = 0;
        while (time <= 1)
        {
            // Plays the scale curve backwards from 1 to 0, then runs the action and destroys the
            // window, so the action must not be null.
            float lerpTime = 1f - time;
            targetWindowTransform.localScale = Vector3.one * scaleAnimationCurve.Evaluate(lerpTime);
            yield return 0;
            time += Time.deltaTime * 3f;
        }
        yield return 0;
        targetWindowTransform.localScale = Vector3.one * scaleAnimationCurve.Evaluate(0);
        action();
        Destroy(gameObject);
    }

    public void OnHomeScreen()
    {
        StartCoroutine(AnimationOut(GotoHomeScreen));
    }

    public void OnPlayAgain()
    {
        StartCoroutine(AnimationOut(GotoPlayAgain));
    }

    public void OnShare()
    {
        FBManager.instance.ShareOnFacebook();
    }

    void GotoHomeScreen()
    {
        SoundManager.Instance.StopInGameSound();
        // Won and lost cards are committed to the collection before the game view, network and
        // GameManager state are reset.
        CardDatabase.instance.AddWinCards();
        CardDatabase.instance.RemoveLooseCards();
        UIManager.instance.gamePlayMediator.gamePlayView.Reset();
        MultiPlayerManager.instance.ClearNetworkData();
       
        MultiPlayerManager.instance.Disconnect();
        GameManager.instance.ResetAllData();
        UIManager.instance.gamePlayMediator.gamePlayView.sceneGameObject.SetActive(false);
        UIManager.instance.ChangeScreen(UIManager.instance.gameMediator, UIManager.instance.homeMediator, 0.2f,null);
    }

    void GotoPlayAgain()
    {
        SoundManager.Instance.StopInGameSound();
        CardDatabase.instance.AddWinCards();
        CardDatabase.instance.RemoveLooseCards();
        UIManager.instance.gamePlayMediator.gamePlayView.Reset();
        UIManager.instance.gamePlayMediator.gamePlayView.sceneGameObject.SetActive(false);
        MultiPlayerManager.instance.ClearNetworkData();
        MultiPlayerManager.instance.Disconnect();
        GameManager.instance.ResetAllData();
        // Does the same cleanup as GotoHomeScreen but returns to mode selection, so the player
        // picks a room again.
        UIManager.instance.ChangeScreen(UIManager.instance.gameMediator, UIManager.instance.gameModeSelection, 0.2f,null);
    }
}

/*
 * Drives the main menu screen: on enable it may open a name-entry window, starts the menu music,
 * runs the reward check, subscribes to the ad-watched and purchase-success events and sets the
 * remove-ads button from a stored flag. Button handlers play a tap sound and either hand
 * navigation to the home mediator or open popups through the UI manager. A watched non-skippable
 * ad grants either a random card or 50 coins. A successful remove-ads purchase stores a flag that
 * hides the remove-ads button. The Escape key closes the top popup, then the settings panel, and
 * otherwise asks to quit, in that order of priority.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class HomeView : MonoBehaviour {

    /// <summary>
    /// Assigned in Awake, so it refers to the most recently awoken HomeView.
    /// </summary>
    public static HomeView instance;

    public HomeMediator homeMediator;
    public HelpManager helpManager;
    public GameObject goNoAds;

    /// <summary>
    /// Set when the settings popup is spawned. Within this class it is cleared only by the Escape
    /// path, and while it is true Escape goes to the settings view instead of the quit prompt.
    /// </summary>
    public bool isSettingOn = false;
    
    private void Awake()
    {
        instance = this;
    }

    void OnEnable () {
        
        // A stored name equal to the literal YOU opens the name-entry window as a child of this
        // view; SetParent with false keeps the prefab's local layout instead of its world
        // position.
        if (CardDatabase.instance.Name.Equals("YOU"))
        {
            GameObject go = Instantiate(Resources.Load("UserNameWindow")) as GameObject;
            go.transform.SetParent(transform, false);
            go.transform.localScale = Vector3.one;
        }
        SoundManager.Instance.PlayMainMenuBgmSound();

        Debug.Log("Reward Check !");
        RewardManager.Instance.CheckForReward();
        
        // Handlers are added on every enable and removed in OnDisable, so each event reaches this
        // view once while it is active and not at all after it is hidden.
        AdManager.onNonSkippableVideoAdWatched += AdManager_onNonSkippableVideoAdWatched;
        IAPManager.onPurchaseSuccess += IAPManager_onPurchaseSuccess;
        
        SetNoAdsButton();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape is handled by priority: an open popup first, then the settings panel, then
            // the quit prompt, which is skipped while the game mode selection screen is visible.
            if (UIManager.instance.currentPopups.Count >= 1)
            {
                // Only the popup at index 0 is cancelled per key press; card and game data are
                // saved and the reward view is hidden alongside it.
                UIManager.instance.currentPopups[0].OnCancelPressed();
                CardDatabase.instance.SaveOtherGameData();
                CardDatabase.instance.SaveMyCards();
                UIManager.instance.rewardView.gameObject.SetActive(false);
            }
            else if (isSettingOn)
            {
                SettingView.instance.OnBack();
                isSettingOn = false;

            }
            else
            {
                if (!UIManager.instance.gameModeSelection.gameObject.activeSelf)
                {
                    Debug.Log("Yeeee Its main screen :)");
                    UIManager.instance.ClearPopup();
                    // OK quits the application; CANCEL runs an empty action.
                    UIManager.instance.Show("Quit", "Do You Want To Quit The Game ?", () =>
                    {
                        Application.Quit();
                    }, () => { },"OK","CANCEL");
                }

            }
        }
    }

    void OnDisable()
    {
        AdManager.onNonSkippableVideoAdWatched -= AdManager_onNonSkippableVideoAdWatched;
        IAPManager.onPurchaseSuccess -= IAPManager_onPurchaseSuccess;
    }

    public void OnDeckClicked()
    {
        SoundManager.Instance.PlayButtonTapSound();
        homeMediator.OnMyDeckPressed();
    }

    public void OnAllCardsClicked()
    {
        SoundManager.Instance.PlayButtonTapSound();
        homeMediator.OnAllCardsPressed();
    }

    public void OnFbClicked()
    {
        Debug.Log("Current popup enabled? = "+UIManager.instance.currentPopups.Count);
        // Offline, only an informational popup is shown. Online, the buttons depend on the
        // Facebook link: share and invite when already connected, login otherwise.
        if (DownloadData.IsInternetActive())
        {
            if (CardDatabase.instance.IsFBconnected)
            {

                UIManager.instance.Show("FACEBOOK", "YOU CAN EARN COINS BY SHARING OR INVITING FRIENDS ON FACEBOOK",
                    FB_Share, FB_Invite,()=>{}, "SHARE", "INVITE", "CANCEL");
            }
            else
            {
                UIManager.instance.Show("FACEBOOK", "YOU CAN EARN COINS BY SHARING OR INVITING FRIENDS ON FACEBOOK",
                    FBManager.instance.FBLogin, ()=>{}, "LOGIN", "CANCEL");
            }
        } else
        {
            UIManager.instance.Show("No Connection !", "You need to connect online.", () =>
            {
                
            }, "OK");
        }
    }

    void FB_Share()
    {
        FBManager.instance.ShareOnFacebook();
    }

    void FB_Invite()
    {
        FBManager.instance.InviteFriends();
    }

    public void OnTwiterClicked()
    {
        if (DownloadData.IsInternetActive())
        {
            new ShareOnTwitter("https://play.google.com/store/apps/details?id=com.example.cardgame&hl=en");
            SoundManager.Instance.PlayButtonTapSound();
        }
        else
        {
            UIManager.instance.Show("No Connection !", "You need to connect online.", () =>
            {

            }, "OK");

        }
    }
    public void OnPlayClicked()
    {
        // Play is blocked only when both the IPL and ODI decks are empty, and one non-empty deck
        // is enough to continue. YES on the popup switches to the all-cards screen, and the early
        // return skips the tap sound and the play navigation.
        if (CardDatabase.instance.MyDeckCardsForIPL.Count == 0 && CardDatabase.instance.MyDeckCardsForODI.Count == 0)
        {
            UIManager.instance.Show("Opps", "YOUR IPL AND ODI BOTH DECK IS EMPTY \n GO TO DECK SCREEN ", () =>
            {
                UIManager.instance.ChangeScreen(homeMediator, UIManager.instance.allCardsMediator);
            }, () => { }, "YES", "NO");
            return;
        }
        SoundManager.Instance.PlayButtonTapSound();
        homeMediator.OnPlayPressed();
    }

    public void OnSettingClicked()
    {
        // The flag is set before the popup is created so that Escape targets the settings view; a
        // new popup is loaded from Resources and parented under this view on every click.
        isSettingOn = true;
        SoundManager.Instance.PlayButtonTapSound();
        GameObject go = Instantiate(Resources.Load("Panel-SettingPopup 1")) as GameObject;
        go.transform.SetParent(transform, false);
        go.transform.localScale = Vector3.one;
        go.GetComponent<SettingView>().OnShow();
    }

    public void OnRateUsClicked()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.cardgame&hl=en");
        SoundManager.Instance.PlayButtonTapSound();
    }
    public void OnHelpClicked()
    {
        helpManager.CheckHelp(0,true);
    }
    public void OnCardsPlusClicked()
    {
        SoundManager.Instance.PlayButtonTapSound();
    }
    
    public void OnCoinPlusClicked()
    {
        SoundManager.Instance.PlayButtonTapSound();
    }
    public void OnShopClick()
    {
        print("OnShopClick");
        SoundManager.Instance.PlayButtonTapSound();
        // Clearing isShowCards before the shop opens makes IAPScreen.OnEnable show the panel at
        // index 2 instead of index 0.
        UIManager.instance.iapMediator.GetComponent<IAPScreen>().isShowCards = false;
        homeMediator.OnShopClicked();
    }
    public void OnAdsClick()
    {
        print("OnAdsClick");
        if (DownloadData.IsInternetActive())
        {
            // An ad is shown only when online and when one is available. The reward is not granted
            // here but later, through onNonSkippableVideoAdWatched.
            if (AdManager.Instance.IsNonSkippableVideoAdAvailable())
            {
                AdManager.Instance.ShowNonSkippableVideoAd();
            }
            else
            {
                UIManager.instance.Show("Opps", "Ad not available.\nTry after some time.", () =>
                {

                }, "OK");
            }
        }
        else
        {
            UIManager.instance.Show("No Connection !", "You need to connect online to watch ads.", () =>
            {

            }, "OK");
        }
    }
    public void OnRemoveAdsClick()
    {
        print("OnRemoveAdsClick");
        IAPManager.instance.PurchaseItem("remove_ad");

        // The purchase result arrives asynchronously, so the button state is re-read from
        // PlayerPrefs one, two and three seconds later. It hides as soon as onPurchaseSuccess has
        // stored the flag.
        StartCoroutine(CheckForAdRemove());
    }
    IEnumerator CheckForAdRemove()
    {
        yield return new WaitForSeconds(1);
        SetNoAdsButton();
        yield return new WaitForSeconds(1);
        SetNoAdsButton();
        yield return new WaitForSeconds(1);
        SetNoAdsButton();
    }
    void SetNoAdsButton()
    {
        Debug.Log("IsNoAdPurchase = "+PlayerPrefs.GetInt("IsNoAdPurchase"));
        // A missing key reads as 0, so the remove-ads button stays visible until the flag is
        // stored as 1.
        goNoAds.SetActive(PlayerPrefs.GetInt("IsNoAdPurchase", 0) == 0);
    }
    void AdManager_onNonSkippableVideoAdWatched()
    {
        // The reward is chosen in a coroutine that first waits one frame.
        StartCoroutine(WaitAndGiveCard());
    }

    IEnumerator WaitAndGiveCard()
    {
        yield return null;
        // Random.Range with integers excludes the upper bound, so this is an even split between a
        // card and 50 coins.
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            int randomNo = UnityEngine.Random.Range(0, 100);
            CardType cardType;
            // randomNo runs from 0 to 99: 0-64 gives Bronze (65%), 65-84 Silver (20%) and 85-99
            // Gold (15%). For example, 70 gives Silver, and a Gold card overall comes with a 7.5%
            // chance per ad.
            if (randomNo < 65)
            {
                cardType = CardType.Bronze;
            }
            else if (randomNo < 85)
            {
                cardType = CardType.Silver;
            }
            else
            {
                cardType = CardType.Gold;
            }
            

            List<CricketPlayer> playerForWon = CardDatabase.instance.RandomCardForPurchase(cardType);
            CricketPlayer wonCard = Utility.Random(playerForWon);

            // A card not yet in MyCards is added. Otherwise, the owned entry with the same
            // uniqueId has its copy count raised by one.
            if (!CardDatabase.instance.MyCards.Contains(wonCard))
            {
                CardDatabase.instance.MyCards.Add(wonCard);
            }
            else
            {
                CardDatabase.instance.MyCards.Single(x => x.uniqueId.Equals(wonCard.uniqueId)).numberOfCardsCount += 1;
            }
            
            string msg = "YOU GET " + cardType.ToString() + " Card " + wonCard.firstName;
            // The save method is passed as the popup action, so the card collection (here) or the
            // coin total (below) is saved only when OK is pressed.
            UIManager.instance.Show("THANK YOU", msg.ToUpper(), CardDatabase.instance.SaveMyCards, "OK");
        }
        else
        {
            CardDatabase.instance.Coins += 50;
            UIManager.instance.Show("THANK YOU", "You got 50 coins.", CardDatabase.instance.SaveOtherGameData, "OK");
        }

    }

    void IAPManager_onPurchaseSuccess(string buyItemId)
    {
        Debug.Log("Remove Ads purchase :D 1");
        // Only the remove-ads product is handled here; other product ids are left to other
        // listeners such as the shop screen.
        if (buyItemId == "remove_ad")
        {
            Debug.Log("Remove Ads purchase :D 2");
            PlayerPrefs.SetInt("IsNoAdPurchase", 1);
            SetNoAdsButton();
            UIManager.instance.Show("THANK YOU", "Purchase Success.", () =>
            {

            }, "OK");
        }
        
    }
}

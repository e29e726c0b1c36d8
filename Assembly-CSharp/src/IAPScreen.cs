/*
 * Runs the shop screen, which shows either one panel or another depending on isShowCards. Card
 * packs are paid with in-game coins: a click stores the pack and asks for confirmation, then
 * CheckCoins deducts the cost and draws random Silver, Gold and Bronze cards. Coin bundles and
 * platinum packs go through the store: their click handler remembers the item and starts a
 * purchase, and the purchase-success event later grants coins or draws platinum cards for
 * whichever remembered item matches the product id. The back button and Escape close the top popup
 * or return to the screen that was active behind the shop.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using LoggerDLL;
using UnityEngine.UI;

public class IAPScreen : Mediator
{
    public CoinAndCardBudgetCount coinAndCardBudgetCount;
    /// <summary>
    /// Index 0 is shown when isShowCards is true and index 2 when it is false, while index 1 is
    /// always hidden by this class; the array needs at least three entries.
    /// </summary>
    public GameObject[] panelObjects;

    /// <summary>
    /// These hold the last clicked item of each kind, so that CheckCoins and the asynchronous
    /// purchase-success handler know what was bought.
    /// </summary>
    private IapPack iapPack;
    private PlatinumPurchase platinumPurchase;
    private CoinPurchase coinPurchase;

    public bool isShowCards = true;

    void OnEnable()
    {
        panelObjects[0].SetActive(isShowCards);
        panelObjects[1].SetActive(false);
        panelObjects[2].SetActive(!isShowCards);
        coinAndCardBudgetCount.Refresh();

        // Events are subscribed only while the screen is enabled and are removed in OnDisable, so
        // clicks and purchase results are ignored while the shop is hidden.
        IapPack.onIAPClick += IapPack_onIAPClick;
        PlatinumPurchase.onPlatinumPurchase += PlatinumPurchase_onPlatinumPurchase;
        CoinPurchase.onCoinPurchaseClick += CoinPurchase_onCoinPurchaseClick;
        IAPManager.onPurchaseSuccess += IAPManager_onPurchaseSuccess;
    }

    void OnDisable()
    {
        IapPack.onIAPClick -= IapPack_onIAPClick;
        PlatinumPurchase.onPlatinumPurchase -= PlatinumPurchase_onPlatinumPurchase;
        CoinPurchase.onCoinPurchaseClick -= CoinPurchase_onCoinPurchaseClick;
        IAPManager.onPurchaseSuccess -= IAPManager_onPurchaseSuccess;
    }

    void CoinPurchase_onCoinPurchaseClick(CoinPurchase coinPurchase)
    {
        //Buy Coins
        this.coinPurchase = coinPurchase;
        // The store purchase starts only on YES. Coins are credited later, in OnCoinPurchaseCard,
        // when the matching success event arrives.
        UIManager.instance.Show("CONFIRM", "DO YOU WANT TO BUY \n " + coinPurchase.msg.ToUpper() + "?", () =>
         {
             IAPManager.instance.PurchaseItem(coinPurchase.productId);
         }, () =>
         {
         }, "YES", "NO");
    }

    void PlatinumPurchase_onPlatinumPurchase(PlatinumPurchase platinumPurchase)
    {
        //Buy Platinum
        this.platinumPurchase = platinumPurchase;
        UIManager.instance.Show("CONFIRM", "DO YOU WANT TO BUY \n" + platinumPurchase.msg.ToUpper() + "?", () =>
        {
            IAPManager.instance.PurchaseItem(platinumPurchase.productId);
        }, () =>
        {
        }, "YES", "NO");
    }

    void IapPack_onIAPClick(IapPack pack)
    {
        //Buy Cards
        iapPack = pack;
        // Card packs cost in-game coins, so YES runs CheckCoins instead of a store purchase.
        UIManager.instance.Show("CONFIRM", "DO YOU WANT TO BUY \n" + pack.msg.ToUpper() + "?", CheckCoins, () =>
        {
        }, "YES", "NO");
    }

    public void CheckCoins()
    {
        // Example: a cost of 500 with 700 coins leaves 200 and draws the pack. With 400 coins
        // nothing is deducted, the stored pack is cleared, and OK on the popup switches to the
        // panel at index 2.
        if (iapPack.cost <= CardDatabase.instance.Coins)
        {
            CardDatabase.instance.Coins -= iapPack.cost;
            // Coins are saved before the cards are drawn; AddNewCardsIntoPlayerCards saves the
            // card collection separately.
            CardDatabase.instance.SaveOtherGameData();
            AddNewCardsIntoPlayerCards(iapPack);
            coinAndCardBudgetCount.Refresh();
        }
        else
        {
            iapPack = null;
            LoggerDLL.Logger.Log("Not enough coins");
            UIManager.instance.Show("Opps", "YOU DON'T HAVE ENOUGH COINS. YOU CAN BUY COIN ALSO", () =>
            {
                panelObjects[0].SetActive(false);
                panelObjects[1].SetActive(false);
                panelObjects[2].SetActive(true);
            }, "OK");
        }
    }

    void IAPManager_onPurchaseSuccess(string buyItemId)
    {
        // Coin purchases are checked first, so a product id matching both remembered items grants
        // coins only. Ids matching neither are ignored here.
        if (coinPurchase != null && buyItemId == coinPurchase.productId)
        {
            OnCoinPurchaseCard();
        }
        else if (platinumPurchase != null && buyItemId == platinumPurchase.productId)
        {
            OnPlatinumPurchaseCard();
        }
    }

    public void OnPlatinumPurchaseCard()
    {
        List<CricketPlayer> cardForWon = new List<CricketPlayer>();
        // The pool is filtered by the pack's match type and by Platinum. The first card is drawn
        // once before the loop, and the card from each iteration carries into the next.
        List<CricketPlayer> playerForWon = CardDatabase.instance.RandomCardForPurchase(platinumPurchase.matchType, CardType.Platinum);
        CricketPlayer card = Utility.Random(playerForWon);

        for (int i = 0; i < platinumPurchase.platinumCards; i++)
        {
            // The card is redrawn up to 50 times while it is already owned, so a duplicate can
            // still be kept when the pool has few unowned cards.
            for (int j = 0; CardDatabase.instance.MyCards.Contains(card) && j < 50; j++)
            {
                card = Utility.Random(playerForWon);
            }
            if (card != null)
            {
                cardForWon.Add(card);
            }
            // Each drawn card is granted noOfCopy times. For example, with 3 copies of an unowned
            // card, the first copy adds it to MyCards and the next two raise its
            // numberOfCardsCount by 1 each.
            for (int copyIndex = 0; copyIndex < platinumPurchase.noOfCopy; copyIndex++)
            {
                if (card != null)
                {
                    if (!CardDatabase.instance.MyCards.Contains(card))
                    {
                        CardDatabase.instance.MyCards.Add(card);
                    }
                    else
                    {
                        LoggerDLL.Logger.LogError("counter ++" + card.name);
                        CardDatabase.instance.MyCards.Single(x => x.uniqueId.Equals(card.uniqueId)).numberOfCardsCount += 1;
                    }
                }
                else
                {
                    Debug.Log("Player is null BC");
                }
            }
        }
        CardDatabase.instance.SaveMyCards();

        string wonCardNames = "YOU GET ";
        for (int index = 0; index < cardForWon.Count; index++)
        {
            // Names at indexes 0, 3, 6 and so on end with a comma and a line break. Example with
            // A, B, C: the text becomes YOU GET A, then a line break, then B,C, and the Substring
            // removes the final comma.
            if (index % 3 == 0)
            {
                wonCardNames += cardForWon[index].firstName + ",\n";
            }
            else
            {
                wonCardNames += cardForWon[index].firstName + ",";
            }
        }

        wonCardNames = wonCardNames.Substring(0, wonCardNames.Length - 1);

        UIManager.instance.Show("THANK YOU", wonCardNames.ToUpper(), () => { }, "OK");
    }

    public void OnCoinPurchaseCard()
    {
        // Relies on the coinPurchase set by the last coin click; getCoins is added and saved
        // before the popup appears.
        CardDatabase.instance.Coins += coinPurchase.getCoins;
        CardDatabase.instance.SaveOtherGameData();
        UIManager.instance.Show("THANK YOU", "YOU GET " + coinPurchase.getCoins + " COINS", () => { }, "OK");
    }

    public void GotoBack()
    {
        Debug.Log("Back preses thayu :D");
        SoundManager.Instance.PlayButtonTapSound();
        // When any popup is open, back closes only the top one. Otherwise it leaves the shop for
        // whichever of all-cards, my-deck or game mode selection is still active, falling back to
        // the home screen.
        if (UIManager.instance.currentPopups.Count >= 1)
        {
            UIManager.instance.currentPopups[0].OnCancelPressed();
        }
        else
        {

            if (UIManager.instance.allCardsMediator.isActiveAndEnabled)
            {
                UIManager.instance.ChangeScreen(this, UIManager.instance.allCardsMediator, 0f, UIManager.instance.homeMediator);
                UIManager.instance.ClearPopup();
            }
            else if (UIManager.instance.myDeckMediator.isActiveAndEnabled)
            {
                UIManager.instance.ChangeScreen(this, UIManager.instance.myDeckMediator, 0f, UIManager.instance.homeMediator);
                UIManager.instance.ClearPopup();
            }
            else if (UIManager.instance.gameModeSelection.isActiveAndEnabled)
            {
                UIManager.instance.ChangeScreen(this, UIManager.instance.gameModeSelection);
                UIManager.instance.ClearPopup();
            }
            else
            {
                UIManager.instance.ChangeScreen(this, UIManager.instance.homeMediator);
                UIManager.instance.ClearPopup();
            }
            Debug.Log("AllCardMediator = " + UIManager.instance.allCardsMediator.isActiveAndEnabled);        
            Debug.Log("Yeeee Its iap screen :)");
        }
    }

    void Update()
    {
        // Escape repeats the navigation of GotoBack, without the tap sound.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (UIManager.instance.currentPopups.Count >= 1)
            {
                UIManager.instance.currentPopups[0].OnCancelPressed();
            }
            else
            {

                if (UIManager.instance.allCardsMediator.isActiveAndEnabled)
                {
                    UIManager.instance.ChangeScreen(this, UIManager.instance.allCardsMediator, 0f, UIManager.instance.homeMediator);
                    UIManager.instance.ClearPopup();
                }
                else if (UIManager.instance.myDeckMediator.isActiveAndEnabled)
                {
                    UIManager.instance.ChangeScreen(this, UIManager.instance.myDeckMediator, 0f, UIManager.instance.homeMediator);
                    UIManager.instance.ClearPopup();
                }
                else if (UIManager.instance.gameModeSelection.isActiveAndEnabled)
                {
                    UIManager.instance.ChangeScreen(this, UIManager.instance.gameModeSelection);
                    UIManager.instance.ClearPopup();
                }
                else
                {
                    UIManager.instance.ChangeScreen(this, UIManager.instance.homeMediator);
                    UIManager.instance.ClearPopup();
                }
                Debug.Log("AllCardMediator = " + UIManager.instance.allCardsMediator.isActiveAndEnabled);
                Debug.Log("Yeeee Its iap screen :)");
            }
        }
    }

    //Buying Cards Stuff
    private void AddNewCardsIntoPlayerCards(IapPack iapPack)
    {
        CricketPlayer card;

        List<CricketPlayer> cardForWon = new List<CricketPlayer>();
        // A pool is fetched per card type for the pack's match type, and cards are drawn in
        // Silver, Gold, Bronze order, which is also the order of the names in the popup. The same
        // card can be drawn more than once within a pack.
        List<CricketPlayer> playerForWon = CardDatabase.instance.RandomCardForPurchase(iapPack.matchType, CardType.Silver);

        for (int i = 0; i < iapPack.silverCards; i++)
        {
            card = Utility.Random(playerForWon);
            cardForWon.Add(card);
            // A new card is added to MyCards. An owned card instead has the entry with the same
            // uniqueId counted up by one, so no second entry is added.
            if (!CardDatabase.instance.MyCards.Contains(card))
            {
                CardDatabase.instance.MyCards.Add(card);
            }
            else
            {
                LoggerDLL.Logger.LogError("counter ++" + card.name);
                CardDatabase.instance.MyCards.Single(x => x.uniqueId.Equals(card.uniqueId)).numberOfCardsCount += 1;
            }
        }

        playerForWon = CardDatabase.instance.RandomCardForPurchase(iapPack.matchType, CardType.Gold);

        for (int i = 0; i < iapPack.goldCards; i++)
        {
            card = Utility.Random(playerForWon);
            cardForWon.Add(card);
            if (!CardDatabase.instance.MyCards.Contains(card))
            {
                CardDatabase.instance.MyCards.Add(card);
            }
            else
            {
                LoggerDLL.Logger.LogError("counter ++" + card.name);
                CardDatabase.instance.MyCards.Single(x => x.uniqueId.Equals(card.uniqueId)).numberOfCardsCount += 1;
            }
        }

        playerForWon = CardDatabase.instance.RandomCardForPurchase(iapPack.matchType, CardType.Bronze);

        for (int i = 0; i < iapPack.bronzeCards; i++)
        {
            card = Utility.Random(playerForWon);
            cardForWon.Add(card);
            if (!CardDatabase.instance.MyCards.Contains(card))
            {
                CardDatabase.instance.MyCards.Add(card);
            }
            else
            {
                LoggerDLL.Logger.LogError("counter ++" + card.name);
                CardDatabase.instance.MyCards.Single(x => x.uniqueId.Equals(card.uniqueId)).numberOfCardsCount += 1;
            }
        }
        // The collection is saved once, after all three loops.
        CardDatabase.instance.SaveMyCards();

        string wonCardNames = "YOU GET ";
        for (int index = 0; index < cardForWon.Count; index++)
        {
            if (index % 3 == 0)
            {
                wonCardNames += cardForWon[index].firstName + ",\n";
            }
            else
            {
                wonCardNames += cardForWon[index].firstName + ",";
            }
        }

        wonCardNames = wonCardNames.Substring(0, wonCardNames.Length - 1);

        UIManager.instance.Show("THANK YOU", wonCardNames.ToUpper(), () => { }, "OK");
    }

    public void RefreshScreen(bool isCardShow)
    {
        // This applies the same panel switch as OnEnable, for callers that change the mode while
        // the screen is already active.
        isShowCards = isCardShow;
        panelObjects[0].SetActive(isShowCards);
        panelObjects[1].SetActive(false);
        panelObjects[2].SetActive(!isShowCards);
    }
}

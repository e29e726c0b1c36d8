/*
 * Shows the player's coin and card totals from the CardDatabase singleton and sends taps on either
 * counter to the purchase screen. The totals are rewritten when the database raises its static
 * update event or when Refresh is called. Button listeners and the event handler are attached in
 * Awake and detached in OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CoinAndCardBudgetCount : MonoBehaviour
{
    public Text coinText;
    public Text cardText;
    public Button coinButton;
    public Button cardButton;
    /// <summary>
    /// When true, this counter sits on the purchase screen itself, so taps switch what that screen
    /// shows instead of navigating to it.
    /// </summary>
    public bool isIAPScreen;

    private void Awake()
    {
        coinButton.onClick.AddListener(OnClickCoins);
        cardButton.onClick.AddListener(OnClickCards);
        CardDatabase.onCardDatabaseUpdated += CardDatabase_onCardDatabaseUpdated;
    }
    private void OnDestroy()
    {
        if (coinButton)
            coinButton.onClick.RemoveAllListeners();
        if (cardButton)
            cardButton.onClick.RemoveAllListeners();
        // The event is static, so the handler is removed even when the database is gone first.
        CardDatabase.onCardDatabaseUpdated -= CardDatabase_onCardDatabaseUpdated;
    }
    /// <summary>
    /// Ignores the passed card list and rereads both totals from the singleton, exactly as Refresh
    /// does.
    /// </summary>
    private void CardDatabase_onCardDatabaseUpdated(List<CricketPlayer> cards)
    {
        coinText.text = CardDatabase.instance.Coins.ToString();
        cardText.text = CardDatabase.instance.TotalCards.ToString();
    }
    public void Refresh()
    {
        coinText.text = CardDatabase.instance.Coins.ToString();
        cardText.text = CardDatabase.instance.TotalCards.ToString();
    }
    private void OnClickCoins()
    {
        SoundManager.Instance.PlayButtonTapSound();
        if(!isIAPScreen)
        {
            // The flag is set before ChangeScreen so the purchase screen opens showing coins
            // rather than cards; OnClickCards sets it to true.
            UIManager.instance.iapMediator.GetComponent<IAPScreen>().isShowCards = false;
            UIManager.instance.ChangeScreen(UIManager.instance.homeMediator, UIManager.instance.iapMediator);
        }
        else
        {
            UIManager.instance.iapMediator.GetComponent<IAPScreen>().RefreshScreen(false);
        }
    }
    private void OnClickCards()
    {
        SoundManager.Instance.PlayButtonTapSound();
        if(!isIAPScreen)
        {
            UIManager.instance.iapMediator.GetComponent<IAPScreen>().isShowCards = true;
            UIManager.instance.ChangeScreen(UIManager.instance.homeMediator, UIManager.instance.iapMediator);
        }
        else
        {
            UIManager.instance.iapMediator.GetComponent<IAPScreen>().RefreshScreen(true);
        }
    }
}

/*
 * Wraps the Soomla store for the game. A single persistent instance loads the product list asset,
 * attaches its handlers to Soomla's store events, and then initializes the store with those
 * products. Callers start a purchase through PurchaseItem on the instance and listen on the static
 * onPurchaseSuccess and onPurchaseCancel events. The handlers raise those events when Soomla
 * reports a completed item purchase or a cancelled market purchase. Most other handlers only log,
 * while the market refresh handler caches each product's localized price in PlayerPrefs.
 */
using UnityEngine;
using System.Collections.Generic;
using Soomla.Store;

public class IAPManager : MonoBehaviour {

    public const string ID_NO_ADS = "remove_ad";

    public delegate void OnPurchaseSuccess(string buyItemId);
    /// <summary>
    /// Static, so subscribers stay attached across scene loads until they remove themselves; the
    /// argument is the Soomla item id of the bought good.
    /// </summary>
    public static event OnPurchaseSuccess onPurchaseSuccess;

    public delegate void OnPurchaseCancel();
    public static event OnPurchaseCancel onPurchaseCancel;

    /// <summary>
    /// Set by the first IAPManager to wake, since later copies destroy themselves, so callers reach
    /// the store through this field.
    /// </summary>
    public static IAPManager instance;

    /// <summary>
    /// Loaded in Awake from Resources and handed to the store assets, which build Soomla's goods
    /// list from it.
    /// </summary>
    public com.InAppPurchaseSystem.IAPProductObject productObj;

    public void RaiseOnPurchaseSuccess(string buyItemId) {
        Debug.Log("Purhcase sucess ocure :)");
        // With no subscribers the event is null and the purchase is only logged.
        if (onPurchaseSuccess != null) {
            onPurchaseSuccess(buyItemId);
        }
    }

    public void RaiseOnPurchaseCancel() {
        Debug.Log("Purchase cancel");
        if (onPurchaseCancel != null) {
            onPurchaseCancel();
        }
    }

    #region MONO METHODS
    void Awake() {
        if (instance == null) {
            instance = this;
            // Kept across scene loads so the store handlers, which are attached only once here,
            // stay alive.
            DontDestroyOnLoad(gameObject);

            // Needs an IAPProductObject asset named IAPProducts inside a Resources folder, and it
            // must be loaded before InitializeSoomla because the store assets read its products
            // during initialization.
            productObj = Resources.Load<com.InAppPurchaseSystem.IAPProductObject>("IAPProducts");

            // Handlers are attached before initialization so that events Soomla raises as it
            // starts, such as store initialized and market items refreshed, reach them.
            RegisterStoreEvent();
            InitializeSoomla();

        }
        else {
            // A duplicate from a later scene removes itself, leaving the first instance and its
            // subscriptions in place.
            Destroy(gameObject);
        }

    }

    #endregion MONO METHODS

    #region STORE METHODS
    void RegisterStoreEvent() {

        Debug.Log("IAPManager RegisterStoreEvent");

        Soomla.Store.StoreEvents.OnMarketPurchase += onMarketPurchase;
        Soomla.Store.StoreEvents.OnMarketRefund += onMarketRefund;

        Soomla.Store.StoreEvents.OnItemPurchased += onItemPurchased;

        Soomla.Store.StoreEvents.OnGoodEquipped += onGoodEquipped;
        Soomla.Store.StoreEvents.OnGoodUnEquipped += onGoodUnequipped;
        Soomla.Store.StoreEvents.OnGoodUpgrade += onGoodUpgrade;
        Soomla.Store.StoreEvents.OnBillingSupported += onBillingSupported;
        Soomla.Store.StoreEvents.OnBillingNotSupported += onBillingNotSupported;
        Soomla.Store.StoreEvents.OnMarketPurchaseStarted += onMarketPurchaseStarted;
        Soomla.Store.StoreEvents.OnItemPurchaseStarted += onItemPurchaseStarted;
        Soomla.Store.StoreEvents.OnCurrencyBalanceChanged += onCurrencyBalanceChanged;
        Soomla.Store.StoreEvents.OnGoodBalanceChanged += onGoodBalanceChanged;
        Soomla.Store.StoreEvents.OnMarketPurchaseCancelled += onMarketPurchaseCancelled;
        Soomla.Store.StoreEvents.OnMarketPurchaseDeferred += onMarketPurchaseDeferred;
        Soomla.Store.StoreEvents.OnRestoreTransactionsStarted += onRestoreTransactionsStarted;
        Soomla.Store.StoreEvents.OnRestoreTransactionsFinished += onRestoreTransactionsFinished;
        Soomla.Store.StoreEvents.OnSoomlaStoreInitialized += onSoomlaStoreInitialized;
        Soomla.Store.StoreEvents.OnUnexpectedStoreError += onUnexpectedStoreError;
        Soomla.Store.StoreEvents.OnVerificationStarted += onVerificationStarted;
        Soomla.Store.StoreEvents.OnMarketItemsRefreshFinished += onMarketItemsRefreshFinished;

    }


    void InitializeSoomla() {

        Debug.Log("IAPManager InitializeSoomla");

        // Soomla receives the goods built by IAPProductObject.GetProducts through
        // IAPStoreAssets.GetGoods.
        SoomlaStore.Initialize(new IAPStoreAssets(productObj));

    }

    /// <summary>
    /// buyItemId is a CustomProduct's productId, which is the Soomla item id, not the market SKU;
    /// the outcome arrives later through the store events, not as a return value.
    /// </summary>
    public void PurchaseItem(string buyItemId) {

        Debug.Log("IAPManager PurchaseItem " + buyItemId);

        StoreInventory.BuyItem(buyItemId);

    }
    #endregion STORE METHODS


    #region STORE EVENT HANDLER
    public void onUnexpectedStoreError(int errorCode) {
        Debug.Log("StoreEvent : onUnexpectedStoreError");
    }
    public void onMarketPurchase(PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra) {
        Debug.Log("StoreEvent : onMarketPurchase");
    }

    public void onMarketRefund(PurchasableVirtualItem pvi) {
        Debug.Log("StoreEvent : onMarketRefund");
    }

    public void onItemPurchased(PurchasableVirtualItem pvi, string payload) {
        Debug.Log("StoreEvent : onItemPurchased");
        // Success is signalled here, after Soomla has given the item, rather than in
        // onMarketPurchase; listeners get the same item id that was passed to PurchaseItem.
        RaiseOnPurchaseSuccess(pvi.ItemId);
    }

    public void onGoodEquipped(EquippableVG good) {
        Debug.Log("StoreEvent : onGoodEquipped");
    }
    public void onGoodUnequipped(EquippableVG good) {
        Debug.Log("StoreEvent : onGoodUnequipped");
    }
    public void onGoodUpgrade(VirtualGood good, UpgradeVG currentUpgrade) {
        Debug.Log("StoreEvent : onGoodUpgrade");
    }
    public void onBillingSupported() {
        Debug.Log("StoreEvent : onBillingSupported");
    }

    public void onBillingNotSupported() {
        Debug.Log("StoreEvent : onBillingNotSupported");
    }

    public void onMarketPurchaseStarted(PurchasableVirtualItem pvi) {
        Debug.Log("StoreEvent : onMarketPurchaseStarted");
    }

    public void onItemPurchaseStarted(PurchasableVirtualItem pvi) {
        Debug.Log("StoreEvent : onItemPurchaseStarted");
    }

    public void onMarketPurchaseCancelled(PurchasableVirtualItem pvi) {
        Debug.Log("StoreEvent : onMarketPurchaseCancelled");

        // Only a cancel reported by the market reaches listeners; deferred purchases and store
        // errors are logged and raise no event.
        RaiseOnPurchaseCancel();

    }

    public void onMarketPurchaseDeferred(PurchasableVirtualItem pvi, string payload) {
        Debug.Log("StoreEvent : onMarketPurchaseDeferred");
    }


    public void onCurrencyBalanceChanged(VirtualCurrency virtualCurrency, int balance, int amountAdded) {
        Debug.Log("StoreEvent : onCurrencyBalanceChanged");
    }

    public void onGoodBalanceChanged(VirtualGood good, int balance, int amountAdded) {
        Debug.Log("StoreEvent : onGoodBalanceChanged");
    }


    public void onRestoreTransactionsStarted() {
        Debug.Log("StoreEvent : onRestoreTransactionsStarted");
    }

    public void onRestoreTransactionsFinished(bool success) {
        Debug.Log("StoreEvent : onRestoreTransactionsFinished");
    }

    public void onVerificationStarted(PurchasableVirtualItem pvi) {
        Debug.Log("StoreEvent : onVerificationStarted");
    }

    public void onSoomlaStoreInitialized() {
        Debug.Log("StoreEvent : onSoomlaStoreInitialized");
    }

    void onMarketItemsRefreshFinished(List<MarketItem> marketItems) {
        Debug.Log("StoreEvent : onMarketItemsRefreshFinished " + marketItems.Count);

        // Each price string is stored under the item's market ProductId, which is the productSku
        // given to PurchaseWithMarket, so it can be read back with PlayerPrefs.GetString on that
        // id.
        for (int i = 0; i < marketItems.Count; i++) {

            // Items without a price string are skipped, so a price cached by an earlier refresh is
            // kept rather than overwritten with an empty value.
            if (!string.IsNullOrEmpty(marketItems[i].MarketPriceAndCurrency)) {
                PlayerPrefs.SetString(marketItems[i].ProductId, marketItems[i].MarketPriceAndCurrency);
            }
        }

    }


    public void onIabServiceStarted() {
        Debug.Log("StoreEvent : onIabServiceStarted");
    }

    public void onIabServiceStopped() {
        Debug.Log("StoreEvent : onIabServiceStopped");
    }

    #endregion STORE EVENT HANDLER

}

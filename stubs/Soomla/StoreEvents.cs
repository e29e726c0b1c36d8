// Stands in for the Soomla Store library's StoreEvents (Soomla.Store): the store's callbacks, one
// static handler list each, and the scene object on which the store's answers arrive, a frame
// after the request as they would from the platform's billing service.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Store
{
    public class StoreEvents : MonoBehaviour
    {
        /// <summary>
        /// In this stub the only handlers ever raised are billing-supported, store-initialized, the
        /// two purchase-started ones, market purchase, item purchased and purchase cancelled; the
        /// store also raises the others, such as balance changes, refunds, restores and errors.
        /// </summary>
        public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase = delegate { };
        public static Action<PurchasableVirtualItem> OnMarketRefund = delegate { };
        public static Action<PurchasableVirtualItem, string> OnItemPurchased = delegate { };
        public static Action<EquippableVG> OnGoodEquipped = delegate { };
        public static Action<EquippableVG> OnGoodUnEquipped = delegate { };
        public static Action<VirtualGood, UpgradeVG> OnGoodUpgrade = delegate { };
        public static Action OnBillingSupported = delegate { };
        public static Action OnBillingNotSupported = delegate { };
        public static Action<PurchasableVirtualItem> OnMarketPurchaseStarted = delegate { };
        public static Action<PurchasableVirtualItem> OnItemPurchaseStarted = delegate { };
        public static Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged = delegate { };
        public static Action<VirtualGood, int, int> OnGoodBalanceChanged = delegate { };
        public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled = delegate { };
        public static Action<PurchasableVirtualItem, string> OnMarketPurchaseDeferred = delegate { };
        public static Action OnRestoreTransactionsStarted = delegate { };
        public static Action<bool> OnRestoreTransactionsFinished = delegate { };
        public static Action OnSoomlaStoreInitialized = delegate { };
        public static Action<int> OnUnexpectedStoreError = delegate { };
        public static Action<PurchasableVirtualItem> OnVerificationStarted = delegate { };
        public static Action<List<MarketItem>> OnMarketItemsRefreshFinished = delegate { };

        internal static StoreEvents Instance;

        internal static void Create()
        {
            if (Instance == null)
            {
                GameObject go = new GameObject("StoreEvents");
                DontDestroyOnLoad(go);
                Instance = go.AddComponent<StoreEvents>();
            }
        }

        internal void AnswerMarketPurchase(PurchasableVirtualItem pvi, bool paid)
        {
            StartCoroutine(MarketPurchaseAnswer(pvi, paid));
        }

        IEnumerator MarketPurchaseAnswer(PurchasableVirtualItem pvi, bool paid)
        {
            yield return null;
            if (!paid)
            {
                OnMarketPurchaseCancelled(pvi);
                yield break;
            }
            // Payload and extra are always empty here, unlike the store, which passes on the
            // buyer's payload.
            OnMarketPurchase(pvi, "", new Dictionary<string, string>());
            OnItemPurchased(pvi, "");
        }
    }
}

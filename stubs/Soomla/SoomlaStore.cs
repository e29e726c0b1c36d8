// Stands in for the Soomla Store library's SoomlaStore, StoreInventory and IStoreAssets
// (Soomla.Store), the game's billing service. No market is reachable here: every purchase is
// cancelled unless a test's own call to SoomlaStore.SetPaid has paid for that item first.
using System.Collections.Generic;

namespace Soomla.Store
{
    /// <summary>
    /// The game's economy, handed to SoomlaStore.Initialize.
    /// </summary>
    public interface IStoreAssets
    {
        VirtualGood[] GetGoods();
    }

    public class SoomlaStore
    {
        static readonly Dictionary<string, PurchasableVirtualItem> items = new Dictionary<string, PurchasableVirtualItem>();
        static readonly List<string> paidItemIds = new List<string>();

        /// <summary>
        /// Takes the goods of the assets as the items on sale, then reports the store ready.
        /// </summary>
        public static void Initialize(IStoreAssets storeAssets)
        {
            StoreEvents.Create();
            items.Clear();
            foreach (VirtualGood good in storeAssets.GetGoods())
            {
                items[good.ItemId] = good;
            }
            StoreEvents.OnBillingSupported();
            StoreEvents.OnSoomlaStoreInitialized();
        }

        /// <summary>
        /// Test hook: pays for the next purchase of itemId, as a buyer would in the market's dialog.
        /// </summary>
        public static void SetPaid(string itemId)
        {
            paidItemIds.Add(itemId);
        }

        internal static void BuyMarketItem(string itemId)
        {
            // An id that is not on sale throws, as the real store does.
            PurchasableVirtualItem pvi = items[itemId];
            StoreEvents.OnItemPurchaseStarted(pvi);
            StoreEvents.OnMarketPurchaseStarted(pvi);
            // Each payment covers one purchase.
            StoreEvents.Instance.AnswerMarketPurchase(pvi, paidItemIds.Remove(itemId));
        }
    }

    public static class StoreInventory
    {
        /// <summary>
        /// Asks the market for the item; the answer comes later through StoreEvents.
        /// </summary>
        public static void BuyItem(string itemId)
        {
            SoomlaStore.BuyMarketItem(itemId);
        }
    }
}

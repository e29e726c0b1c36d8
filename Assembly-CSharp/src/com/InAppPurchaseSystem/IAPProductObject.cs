/*
 * Stores the game's purchasable products as an editable ScriptableObject asset and turns them into
 * Soomla virtual goods. Each CustomProduct entry becomes one good whose item id is productId and
 * whose market purchase uses productSku and price.
 */
using System.Collections.Generic;
using Soomla.Store;
using System;
using UnityEngine;


namespace com.InAppPurchaseSystem {
    public class IAPProductObject : ScriptableObject {

        public List<CustomProduct> customProduct = new List<CustomProduct>();


        /// <summary>
        /// Returns an array with the same length and order as customProduct, and an empty list
        /// yields an empty array.
        /// </summary>
        public VirtualGood[] GetProducts() {
            VirtualGood[] products = new VirtualGood[customProduct.Count];
            for (int i = 0; i < customProduct.Count; i++) {
                VirtualGood product;
                // Only Consumable products become SingleUseVG, which can be bought repeatedly;
                // every other product type becomes a LifetimeVG, owned once.
                if (customProduct[i].productType == ProductType.Consumable) {
                    product = new SingleUseVG(customProduct[i].name,
                                                                customProduct[i].description,   // Description
                    customProduct[i].productId,
                                                                new PurchaseWithMarket(customProduct[i].productSku, customProduct[i].price)
                    );
                }
                else {
                    product = new LifetimeVG(customProduct[i].name,
                                                                customProduct[i].description,   // Description
                    customProduct[i].productId,
                                                                new PurchaseWithMarket(customProduct[i].productSku, customProduct[i].price)
                    );
                }
                products.SetValue(product, i);
            }
            return products;
        }
    }

    [Serializable]
    public class CustomProduct {

        public string name;
        public ProductType productType;            // ProductType
        public string description;
        /// <summary>
        /// Soomla item id: IAPManager.PurchaseItem takes this value and onPurchaseSuccess reports
        /// it.
        /// </summary>
        public string productId;
        /// <summary>
        /// Market product id sent to the store; refreshed market prices are cached in PlayerPrefs
        /// under this value.
        /// </summary>
        public string productSku;
        public double price;
        public CustomProduct(string name, string description, string productId, string productSku, double price, ProductType productType) {
            this.productType = productType;
            this.name = name;
            this.description = description;
            this.productId = productId;
            this.productSku = productSku;
            this.price = price;
        }

    }
}

using Soomla.Store;


public class IAPStoreAssets : IStoreAssets {
    private com.InAppPurchaseSystem.IAPProductObject productObj;
    public IAPStoreAssets(com.InAppPurchaseSystem.IAPProductObject productObj) {

        this.productObj = productObj;

    }


    /** Implement this function to define your game's economy **/

    //Version of your assets, changes everytime someone changes the assets.
    public int GetVersion() {
        // The store compares this number with its stored assets, so raise it whenever the product
        // list changes.
        return 1;
    }

    //Stuff you can buy with Real Money
    //listed here and sent to stores to prepare
    public VirtualCurrencyPack[] GetCurrencyPacks() {
        // The economy has no currencies, packs or categories; goods are the only items.
        return new VirtualCurrencyPack[0];
    }

    public VirtualGood[] GetGoods() {
        // The goods are rebuilt from the asset each time this is called.
        return productObj.GetProducts();
    }


    public VirtualCurrency[] GetCurrencies() {
        return new VirtualCurrency[0];
    }

    public VirtualCategory[] GetCategories() {
        return new VirtualCategory[0];
    }

}

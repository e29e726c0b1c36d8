namespace com.InAppPurchaseSystem {
    /// <summary>
    /// Consumable goods can be bought again and again; the others are owned once.
    /// </summary>
    public enum ProductType {
        Consumable,
        NonConsumable
    }
}

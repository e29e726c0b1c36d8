using UnityEngine;

/// <summary>
/// A coin item of the shop, bought through the store with its product id. Pressing it hands the
/// item to the shop screen.
/// </summary>
public class CoinPurchase : MonoBehaviour
{
    public delegate void OnCoinPurchaseClick(CoinPurchase coinPurchase);
    public static event OnCoinPurchaseClick onCoinPurchaseClick;

    public string msg;
    public string productId;
    public int getCoins;

    public void OnClick()
    {
        if (onCoinPurchaseClick != null)
        {
            onCoinPurchaseClick(this);
        }
    }
}

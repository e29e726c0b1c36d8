using UnityEngine;

/// <summary>
/// A platinum card item of the shop, bought through the store with its product id: platinumCards
/// cards of the match type, noOfCopy copies of each. Pressing it hands the item to the shop screen.
/// </summary>
public class PlatinumPurchase : MonoBehaviour
{
    public delegate void OnPlatinumPurchase(PlatinumPurchase platinumPurchase);
    public static event OnPlatinumPurchase onPlatinumPurchase;

    public string msg;
    public string productId;
    public MatchType matchType;
    public int platinumCards;
    public int noOfCopy;

    public void OnClick()
    {
        if (onPlatinumPurchase != null)
        {
            onPlatinumPurchase(this);
        }
    }
}

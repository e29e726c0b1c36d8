using UnityEngine;

/// <summary>
/// A card pack of the shop, bought with coins: its cost, match type and how many cards of each
/// tier it holds are set in the scene. Pressing it hands the pack to the shop screen.
/// </summary>
public class IapPack : MonoBehaviour
{
    public delegate void OnIAPClick(IapPack iapPack);
    public static event OnIAPClick onIAPClick;

    public string msg;
    public int cost;
    public MatchType matchType;
    public int silverCards;
    public int goldCards;
    public int bronzeCards;

    public void OnClick()
    {
        if (onIAPClick != null)
        {
            onIAPClick(this);
        }
    }
}

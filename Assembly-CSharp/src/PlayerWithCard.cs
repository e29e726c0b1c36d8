/*
 * Pairs a Player with its deck, the card it currently plays and its count of round wins. Entries
 * compare by the wrapped player's uniqueId.
 */
using System.Collections.Generic;

[System.Serializable]
public class PlayerWithCard {
    public Player player;
    public CardDataWithProperty currentActiveCard;
    public List<CricketPlayer> myDeck;
    public int numberOfRoundWins;
    public bool IsServer;

    public bool IsPlayerActive {
        get {
            // Player and its CardView must both be set before this is read.
            return player.view.isCardActive;
        }
    }

    public void SetSequenceActiveCard (int index) {
        // index must lie within myDeck.
        currentActiveCard = new CardDataWithProperty(myDeck[index]);
    }


    /// <summary>
    /// Compares only the wrapped players' uniqueId values. A null PlayerWithCard equals only null.
    /// </summary>
    public static bool operator == (PlayerWithCard lhs, PlayerWithCard rhs) {
        if (ReferenceEquals(lhs, null) || ReferenceEquals(rhs, null)) return ReferenceEquals(lhs, rhs);
        if (lhs.player.uniqueId == rhs.player.uniqueId) return true;
        return false;
    }

    public static bool operator != (PlayerWithCard lhs, PlayerWithCard rhs) {
        return !(lhs == rhs);
    }
}

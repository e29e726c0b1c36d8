/*
 * Displays one player's name and card count and can hide its graphics; the count is cards per game
 * minus the current turn index when the player has a deck.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerInfo : MonoBehaviour
{
    public Text nameText;
    public Text cardText;

    public Image userImage;
    public bool isActiveGraphics;
    public PlayerWithCard playerWithCard;

    public void ActiveGraphics(bool flag)
    {
        isActiveGraphics = flag;
        // The index starts at 1, so child 0 always stays active.
        for (int i = 1; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(flag);
        }
    }
    public void UpdateData()
    {
        nameText.text = playerWithCard.player.playerName;

        if (playerWithCard.myDeck != null)
        {
            // Cards left, e.g. 10 per game at turn index 3 shows 7.
            cardText.text = (GameManager.instance.gameConfig.numberOfCards - GameManager.instance.currentTrunIndex).ToString();
        }
        else
        {
            cardText.text = GameManager.instance.gameConfig.numberOfCards.ToString();
        }
    }
}

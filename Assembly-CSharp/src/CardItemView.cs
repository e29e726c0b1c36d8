/*
 * Shows one CricketPlayer's picture, name, card type, player category and role icon; given null,
 * it blanks these fields and makes the card non-interactive through its CanvasGroup.
 */
using UnityEngine.UI;
using UnityEngine;

public class CardItemView : MonoBehaviour
{
    public Image displayImage;
    public int id;
    public Text nameText;
    public Text cardCategoryText;
    public Text playerCategoryText;
    public CricketPlayer data;
    public Image bgImage;
    public Button btn;
    public Image playerRole;

    public Sprite[] playerRoleSprite;
    public void SetInfo(CricketPlayer data)
    {
        if (data != null)
        {

            this.data = data;
            displayImage.enabled = true;
            displayImage.sprite = data.playerImage;
            nameText.text = data.name;
            cardCategoryText.text = data.cardType.ToString();
            playerCategoryText.text = data.cricketPlayerType.ToString();
            playerRole.enabled = true;
            // The role icon is picked by the numeric value of cricketPlayerType, so
            // playerRoleSprite needs one sprite per value, in enum order.
            playerRole.sprite = playerRoleSprite[(int)data.cricketPlayerType];
            // Requires a CanvasGroup on the same GameObject.
            GetComponent<CanvasGroup>().interactable = true;
        }
        else
        {
            playerRole.enabled = false;
            GetComponent<CanvasGroup>().interactable = false;
            displayImage.enabled = false;
            nameText.text = playerCategoryText.text = cardCategoryText.text = string.Empty;
        }
    }

    public void OnTap()
    {
    }
}

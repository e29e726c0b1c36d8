/*
 * Fills one card slot in a deck list from a CricketPlayer, or blanks the slot when given null.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyDeckCardItemView : MonoBehaviour
{
    public Image displayImage;
    public int id;
    public Text nameText;
    public Text cardCategoryText;
    public Text playerCategoryText;
    public Image playerRole;
    /// <summary>
    /// Indexed by the integer value of cricketPlayerType, so it needs one sprite per enum value, in
    /// declaration order.
    /// </summary>
    public Sprite[] playerRoleSprite;
    
    public CricketPlayer data;
    
    /// <summary>
    /// Non-null data shows the name, image, type texts and role icon, makes the slot interactable,
    /// and tints it green when isInDeck and cyan otherwise. Null hides the images, clears the
    /// texts, disables interaction and tints the slot cyan. The object needs CanvasGroup and Image
    /// components.
    /// </summary>
    public void SetInfo(CricketPlayer data, bool isInDeck = false)
    {
        if (data != null)
        {
            this.data = data;
            displayImage.enabled = true;
            nameText.text = data.name;
            displayImage.sprite = data.playerImage;
            cardCategoryText.text = data.cardType.ToString();
            playerCategoryText.text = data.cricketPlayerType.ToString();
            
            GetComponent<CanvasGroup>().interactable = true;

            playerRole.enabled = true;
            playerRole.sprite = playerRoleSprite[(int)data.cricketPlayerType];
            if (isInDeck)
            {
                GetComponent<Image>().color = Color.green;
            }
            else
            {
                GetComponent<Image>().color = Color.cyan;
            }
        }
        else
        {
            GetComponent<Image>().color = Color.cyan;
            GetComponent<CanvasGroup>().interactable = false;

            playerRole.enabled = false;
            displayImage.enabled = false;
            playerCategoryText.text = cardCategoryText.text = nameText.text = string.Empty;
        }
    }
}

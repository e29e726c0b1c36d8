/*
 * Shows one game room entry's name, prize and card count in its text fields. It can switch the
 * entry between a usable state and a dimmed, non-interactable one.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameRoomDetails : MonoBehaviour
{
    public int id;
    public string roomName;
    public int prize;
    public int nuumberOfcards;

    public Text roomNameText;
    public Text coinsText;
    public Text numberOfCardsText;
    public Selectable roomBg;
    public Image[] roomDetailsImages;

    /// <summary>
    /// Texts are refreshed only on enable, so field changes while the entry is active don't show
    /// until it is enabled again.
    /// </summary>
    private void OnEnable()
    {
        SetRoomDetails();
    }

    void SetRoomDetails()
    {
        roomNameText.text = roomName;
        coinsText.text = prize.ToString();
        numberOfCardsText.text = nuumberOfcards.ToString();
    }

    /// <summary>
    /// Dimming keeps each colour's RGB and sets alpha to 0.5. EnableRoom sets alpha back to 1,
    /// whatever it was before.
    /// </summary>
    public void DisableRoom()
    {
        roomBg.interactable = false;
        roomNameText.color = new Color(roomNameText.color.r, roomNameText.color.g, roomNameText.color.b, 0.5f);
        coinsText.color = new Color(coinsText.color.r, coinsText.color.g, coinsText.color.b, 0.5f);
        numberOfCardsText.color = new Color(numberOfCardsText.color.r, numberOfCardsText.color.g, numberOfCardsText.color.b, 0.5f);
        for (int i = 0; i < roomDetailsImages.Length; i++)
        {
            roomDetailsImages[i].color = new Color(roomDetailsImages[i].color.r, roomDetailsImages[i].color.g, roomDetailsImages[i].color.b, 0.5f);
        }
    }

    public void EnableRoom()
    {
        roomBg.interactable = true;
        roomNameText.color = new Color(roomNameText.color.r, roomNameText.color.g, roomNameText.color.b, 1f);
        coinsText.color = new Color(coinsText.color.r, coinsText.color.g, coinsText.color.b, 1f);
        numberOfCardsText.color = new Color(numberOfCardsText.color.r, numberOfCardsText.color.g, numberOfCardsText.color.b, 1f);
        for (int i = 0; i < roomDetailsImages.Length; i++)
        {
            roomDetailsImages[i].color = new Color(roomDetailsImages[i].color.r, roomDetailsImages[i].color.g, roomDetailsImages[i].color.b, 1f);
        }
    }
}

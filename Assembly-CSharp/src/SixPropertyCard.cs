/*
 * Shows a CricketPlayer on a card with six stats, styled by a ThemeData that GameManager picks
 * from the card type and whether the match is IPL. Taps and long presses raise static events that
 * carry the player and this card's GameObject, so one subscriber hears every card. ShowData flips
 * the card: it turns the card edge-on, swaps the sprite and shows its children, then turns it
 * back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using LoggerDLL;

public class SixPropertyCard : MonoBehaviour
{
    
    public static event OnTapToCard onTapToCard;
    public static event OnLongPressToCard onLongPressedToCard;
    public int id;
    public Image isOwn;
    public Image teamFlagImage;
    public Image cricketPlayerImage;
    public Text cardTypeText;
    public Text cricketPlayerNameText;
    public Text[] propertyText;
    [SerializeField]
    private CricketPlayer _data;
    public ThemeData themeData;
    public ImagePosition imagePosition;
    public CricketPlayer data
    {
        get
        {
            return _data;
        }
    }

    public RectTransform rectTransform;
    public void SetInfo(CricketPlayer data, bool isOwn)
    {
        if (data != null)
        {
            _data = data;
            this.GetComponent<Button>().interactable = true;
            // Indexes the theme table by the numeric cardType, so the table needs an entry for
            // each card type; true selects the IPL look and false the other one.
            themeData = GameManager.instance.cardColorThemeProperty[(int)_data.cardType].GetProperty((_data.matchType == MatchType.IPL), CardGraphicType.Medium6AttributeCard);

            GetComponent<Image>().sprite = themeData.mainSprite;
            // this.isOwn is the owned-mark Image field, hidden here by the parameter of the same
            // name.
            this.isOwn.gameObject.SetActive(isOwn);
            cardTypeText.text = _data.cardType.ToString().ToUpper();
            cricketPlayerNameText.text = _data.name.ToUpper();
            // Slot order is matches, runs, highest score, wickets, best bowling, economy, so
            // propertyText needs at least six entries laid out in that order.
            propertyText[0].text = _data.matches.ToString();
            propertyText[1].text = _data.runs.ToString();
            propertyText[2].text = _data.highestScore.ToString();
            propertyText[3].text = _data.wickets.ToString();
            propertyText[4].text = _data.bestBowling.ToString();
            propertyText[5].text = _data.economy.ToString();
            cricketPlayerImage.sprite = _data.playerImage;
            teamFlagImage.sprite = _data.teamImage;
             imagePosition.Set(data.matchType);
        }
        else
        {
            // Given null, the card keeps whatever it showed before and only stops taking input.
            this.GetComponent<Button>().interactable = false;
        }
    }

    /// <summary>
    /// Relies on the hierarchy. The first active VerticalLayoutGroup child holds the stat labels,
    /// children 1 and 2 are the card type and name labels, and every restyled Text needs an
    /// Outline. themeData must already be set by SetInfo.
    /// </summary>
    private void ChangeTextColorBasedOnThemeColor()
    {
        VerticalLayoutGroup verticalLayoutgroup = gameObject.GetComponentInChildren<VerticalLayoutGroup>(false);
        Text[] componentsInChildren = verticalLayoutgroup.gameObject.GetComponentsInChildren<Text>(true);
        for (int i = 0; i < componentsInChildren.Length; i++)
        {
            
            componentsInChildren[i].color = themeData.fontThemeProperty.TextColor;
            componentsInChildren[i].fontSize = themeData.fontThemeProperty.FontSize;
            componentsInChildren[i].gameObject.GetComponent<Outline>().effectColor = themeData.fontThemeProperty.BorderColor;
        }

        Text cardTypeLabel = transform.GetChild(1).gameObject.GetComponent<Text>();
        cardTypeLabel.color = themeData.fontThemePropertyForCardType.TextColor;
        cardTypeLabel.alignment = themeData.fontThemePropertyForCardType.TextAlignment;
        cardTypeLabel.fontSize = themeData.fontThemePropertyForCardType.FontSize;
        cardTypeLabel.gameObject.GetComponent<Outline>().effectColor = themeData.fontThemePropertyForCardType.BorderColor;
        Text cardNameLabel = transform.GetChild(2).gameObject.GetComponent<Text>();
        cardNameLabel.color = themeData.fontThemePropertyForCardName.TextColor;
        cardNameLabel.alignment = themeData.fontThemePropertyForCardName.TextAlignment;
        cardNameLabel.fontSize = themeData.fontThemePropertyForCardName.FontSize;
        cardNameLabel.gameObject.GetComponent<Outline>().effectColor = themeData.fontThemePropertyForCardName.BorderColor;
    }

    public void DisplaySignForDeckCards(bool value)
    {
        this.isOwn.gameObject.SetActive(value);
    }
    public void OnTapToCard()
    {
        LoggerDLL.Logger.Log("tap");
        if (onTapToCard != null)
        {
            // Sends _data, which is still null if SetInfo never received a player.
            onTapToCard(_data, this.gameObject);
        }
    }

    public void OnLongPressToCard()
    {
            if (onLongPressedToCard != null)
            {
                onLongPressedToCard(_data, this.gameObject);
            }
    }

    IEnumerator ShowData()
    {
        yield return StartCoroutine(OpenAnimationEnumerator());
        // The sprite is swapped while the card is edge-on at 90 degrees, so the change isn't seen.
        GetComponent<Image>().sprite = themeData.mainSprite;
        Utility.SetActiveChildren(transform, true);
        yield return StartCoroutine(CloseAnimationEnumerator());
    }

    IEnumerator CloseAnimationEnumerator()
    {
        rectTransform = GetComponent<RectTransform>();
        float time = 0;

        Vector3 rotation = Vector3.zero;
        while (time <= 1)
        {
            // Time advances 5 per second, so each half of the flip takes about 0.2 s, near 12
            // frames at 60 fps. Lerp clamps once time passes 1, and the angle is pinned afterwards
            // so it ends at exactly 0.
            time += Time.deltaTime * 5;

            rotation.y = Mathf.Lerp(90, 0, time);
            rectTransform.localEulerAngles = rotation;
            yield return 0;
        }
        rotation.y = 0;
        rectTransform.localEulerAngles = rotation;
    }

    IEnumerator OpenAnimationEnumerator()
    {
        rectTransform = GetComponent<RectTransform>();
        float time = 0;
        Vector3 rotation = Vector3.zero;
        while (time <= 1)
        {
            time += Time.deltaTime * 5;
            rotation.y = Mathf.Lerp(0, 90, time);
            rectTransform.localEulerAngles = rotation;
            yield return 0;
        }
        // Waits one more frame before pinning the angle at exactly 90.
        yield return 0;
        rotation.y = 90;
        rectTransform.localEulerAngles = rotation;
    }
}

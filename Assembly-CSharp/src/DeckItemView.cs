/*
 * Renders one card of the player's deck as a small attribute card and reports taps on it through a
 * static event. SetData stores the player and picks a ThemeData from GameManager by card type and
 * by whether the match type is IPL. It then fills the name, type and six stat texts and applies
 * the theme's font colours, sizes and outline colours to the card's texts.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Handlers receive the tapped card's player data and the view's own GameObject.
/// </summary>
public delegate void OnTapToCard(CricketPlayer tappedCricketPlayer, GameObject pressedGameObject);

public class DeckItemView : MonoBehaviour
{
    /// <summary>
    /// Event raised when the on tap to card.
    /// </summary>
    public static event OnTapToCard onTapToCard;

    #region public_variable

    /// <summary>
    /// The cricket player image.
    /// </summary>
    public Image cricketPlayerImage;

    /// <summary>
    /// The type of the card.
    /// </summary>
    public Text cardTypeText;
    /// <summary>
    /// The name of the cricket player text.
    /// </summary>
    public Text cricketPlayerNameText;
    /// <summary>
    /// The property text array of a card view.
    /// </summary>
    public Text[] propertyText;

    #endregion
    #region private_variables
    /// <summary>
    /// The data is the cricket player data corresponding to this card view.
    /// </summary>
    private CricketPlayer _data;

    public ThemeData themeData;
    #endregion

    public CricketPlayer Data { get { return _data; } }

    /// <summary>
    /// Raises onTapToCard with this view's data and does nothing when no handler is subscribed; the
    /// data is null until SetData has run.
    /// </summary>
    public void OnRemovePressed()
    {
        if(onTapToCard != null)
        {
            onTapToCard(_data, gameObject);
        }
    }


    /// <summary>
    /// Sets the card view's data.
    /// </summary>
    /// <param name="data">Data.</param>
    public void SetData(CricketPlayer data)
    {
        _data = data;
        // The card type's integer value indexes cardColorThemeProperty, so the array needs an
        // entry for every CardType value in enum order. Any match type other than IPL gets the
        // non-IPL theme.
        themeData =GameManager.instance.cardColorThemeProperty[(int)_data.cardType].GetProperty(_data.matchType == MatchType.IPL, CardGraphicType.SmallAttributeCard);
        transform.GetChild(0).gameObject.GetComponent<Image>().sprite = themeData.mainSprite;
        cardTypeText.text =  _data.cardType.ToString().ToUpper();
        cricketPlayerNameText.text = _data.name.ToUpper();
        // Fixed slot order is matches, runs, highest score, wickets, best bowling, economy, so
        // propertyText needs at least six entries.
        propertyText[0].text = _data.matches.ToString();
        propertyText[1].text = _data.runs.ToString();
        propertyText[2].text = _data.highestScore.ToString();
        propertyText[3].text = _data.wickets.ToString();
        propertyText[4].text = _data.bestBowling.ToString();
        propertyText[5].text = _data.economy.ToString();
        cricketPlayerImage.sprite = _data.playerImage;
        ChangeTextColorBasedOnThemeColor();
    }

    void ChangeTextColorBasedOnThemeColor()
    {
        // Takes the first active VerticalLayoutGroup under the card, then restyles every Text
        // beneath it, inactive ones included. Each of those Texts needs an Outline component for
        // the border colour.
        VerticalLayoutGroup verticalLayout = gameObject.GetComponentInChildren<VerticalLayoutGroup>(false);
        Text [] verticalLayoutTexts=verticalLayout.gameObject.GetComponentsInChildren<Text>(true);
        for(int i=0;i<verticalLayoutTexts.Length;i++)
        {
            verticalLayoutTexts[i].color = themeData.fontThemeProperty.TextColor;
            verticalLayoutTexts[i].fontSize = themeData.fontThemeProperty.FontSize;
            verticalLayoutTexts[i].gameObject.GetComponent<Outline>().effectColor = themeData.fontThemeProperty.BorderColor;
        }

        // Reaches the type and name labels by child position (second and third child of the first
        // child) rather than through the serialized fields, so reordering the prefab hierarchy
        // changes which objects get styled.
        Text cardTypeText= transform.GetChild(0).transform.GetChild(1).gameObject.GetComponent<Text>();

        cardTypeText.color = themeData.fontThemePropertyForCardType.TextColor;
        cardTypeText.alignment = themeData.fontThemePropertyForCardType.TextAlignment;
        cardTypeText.fontSize = themeData.fontThemePropertyForCardType.FontSize;
        cardTypeText.gameObject.GetComponent<Outline>().effectColor = themeData.fontThemePropertyForCardType.BorderColor;

        Text CricketPlayerName = transform.GetChild(0).transform.GetChild(2).gameObject.GetComponent<Text>();

        CricketPlayerName.color = themeData.fontThemePropertyForCardName.TextColor;
        CricketPlayerName.alignment = themeData.fontThemePropertyForCardName.TextAlignment;
        CricketPlayerName.fontSize = themeData.fontThemePropertyForCardName.FontSize;
        CricketPlayerName.gameObject.GetComponent<Outline>().effectColor = themeData.fontThemePropertyForCardName.BorderColor;
    }    
}

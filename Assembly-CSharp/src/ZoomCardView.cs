/*
 * Fills a large card view from one player's data: ten stat rows, the themed card sprite for its
 * card type and match type, the images, the name and the card type label.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZoomCardView : MonoBehaviour
{
    public Image cardImage;
    public Image profileImage;
    public Image teamFlagImage;
    public Text cardType;
    public PropertyView[] views;
    public Text nameText;
    public ImagePosition imagePosition;
    public void SetData(CricketPlayer data)
    {
        // views needs at least ten entries; slot 2 is filled below because its stat depends on the
        // match type.
        views[0].SetValue("MAT", data.matches.ToString());
        views[1].SetValue("RUN", data.runs.ToString());
        views[3].SetValue("HS", data.highestScore.ToString());
        views[4].SetValue("100'S", data.total100s.ToString());
        views[5].SetValue("50'S", data.total50s.ToString());
        views[6].SetValue("WKTS", data.wickets.ToString());
        views[7].SetValue("BB", data.bestBowling.ToString());
        views[8].SetValue("B.AVG", data.bowlingAverage.ToString());
        views[9].SetValue("ECO", data.economy.ToString());


        // ODI cards show batting average in slot 2; every other match type shows strike rate.
        if (data.matchType == MatchType.ODI)
        {
            views[2].SetValue("BT.AVG", data.average.ToString());
        }
        else
        {
            views[2].SetValue("SR", data.strikeRrate.ToString());
        }

        // The theme is indexed by the card type's enum value and chosen for IPL or not, at the big
        // ten-attribute card size.
        ThemeData theme = GameManager.instance.cardColorThemeProperty[(int)data.cardType].GetProperty(data.matchType == MatchType.IPL, CardGraphicType.Big10AttributeCard);

        cardImage.sprite = theme.mainSprite;
        nameText.text = data.name.ToUpper();
        profileImage.sprite = data.playerImage;
        teamFlagImage.sprite = data.teamImage;
        cardType.text = data.cardType.ToString().ToUpper();
        cardType.alignment = theme.fontThemePropertyForCardType.TextAlignment;
        teamFlagImage.sprite = data.teamImage;
        imagePosition.Set(data.matchType);
    }
}

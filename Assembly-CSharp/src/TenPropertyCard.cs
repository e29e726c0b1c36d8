/*
 * Shows a CricketPlayer on a large card with ten labelled stats and, on the all-cards screen, an
 * owned mark and a count badge. ScrollCellIndex takes a cell index and reads the player at that
 * index from the all-cards mediator's filtered list when that screen is active, or else from the
 * deck view's list. It then checks the player against the deck for its match type and passes both
 * to SetInfo. Taps and long presses raise static events with the player and this GameObject.
 */
using UnityEngine.UI;
using UnityEngine;
using LoggerDLL;

public class TenPropertyCard : MonoBehaviour
{
    public PropertyView[] propertyViews;
    public Image isOwn;
    public Image profileImage;
    public Image flagImage;
    public Text cardTypeText;
    public Text cardNameText;
    public Text numOfCards;
    public static event OnTapToCard onTapToCard;
    public static event OnLongPressToCard onLongPressedToCard;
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

    /// <summary>
    /// Static, so shared by every card: the last ScrollCellIndex call decides how any later SetInfo
    /// call draws the badge and the owned mark.
    /// </summary>
    static bool isAllCardaScreen = false;
    void ScrollCellIndex(int idx)
    {
        string cellName = idx.ToString();
        if(UIManager.instance.allCardsMediator.GetComponent<AllCardsMediator>().gameObject.activeInHierarchy)
        {
            isAllCardaScreen = true;
            CricketPlayer data = UIManager.instance.allCardsMediator.GetComponent<AllCardsMediator>().filteredCards[idx];
            bool isOwn = false;
            // ODI players are checked against the ODI deck, and every other match type against the
            // IPL deck.
            if(data.matchType == MatchType.ODI)
                isOwn = CardDatabase.instance.MyDeckCardsForODI.Contains(data);
            else
                isOwn = CardDatabase.instance.MyDeckCardsForIPL.Contains(data);
            SetInfo(data, isOwn);
        }
        else
        {
            isAllCardaScreen = false;
            CricketPlayer data = UIManager.instance.myDeckMediator.GetComponent<PlayerAllCardDeckView>().filteredCards[idx];
            bool isOwn = false;
            if(data.matchType == MatchType.ODI)
                isOwn = CardDatabase.instance.MyDeckCardsForODI.Contains(data);
            else
                isOwn = CardDatabase.instance.MyDeckCardsForIPL.Contains(data);

            SetInfo(data, isOwn);
        }
        // Names the GameObject after the index, so idx 7 gives 7.
        this.gameObject.name = cellName;
    }
    /// <summary>
    /// With null data nothing is changed.
    /// </summary>
    public void SetInfo(CricketPlayer data, bool isOwn)
    {
        if (data != null)
        {
            _data = data;
            // Theme lookup by numeric cardType and the IPL flag, using the Big10AttributeCard
            // graphic.
            themeData = GameManager.instance.cardColorThemeProperty[(int)_data.cardType].GetProperty((_data.matchType == MatchType.IPL), CardGraphicType.Big10AttributeCard);
            GetComponent<Image>().sprite = themeData.mainSprite;
            cardTypeText.text = _data.cardType.ToString().ToUpper();
            cardNameText.text = _data.name.ToUpper();
            profileImage.sprite = _data.playerImage;
            // ODI and other match types use different bottom anchors for the profile picture.
            if(data.matchType == MatchType.ODI)
                profileImage.rectTransform.anchorMin = new Vector2(profileImage.rectTransform.anchorMin.x, 0.52f);
            else
                profileImage.rectTransform.anchorMin = new Vector2(profileImage.rectTransform.anchorMin.x, 0.514f);
            flagImage.sprite = _data.teamImage;
            if (isAllCardaScreen)
            {
                numOfCards.enabled = true;
                this.isOwn.gameObject.SetActive(isOwn);
                // A count above 0 shows the badge with one more than the stored count, so 2 shows
                // 3; 0 or less hides it.
                if (_data.numberOfCardsCount > 0)
                {
                    numOfCards.transform.parent.gameObject.SetActive(true);
                    numOfCards.text = (_data.numberOfCardsCount + 1).ToString();
                }
                else
                {
                    numOfCards.text = string.Empty;
                    numOfCards.transform.parent.gameObject.SetActive(false);
                }
            }
            else
            {
                // Off the all-cards screen the badge and owned mark are always hidden, whatever
                // isOwn says.
                numOfCards.text = string.Empty;
                numOfCards.transform.parent.gameObject.SetActive(false);
                this.isOwn.gameObject.SetActive(false);
            }

            imagePosition.Set(data.matchType);
            propertyViews[0].SetValue("MAT", _data.matches.ToString());
            propertyViews[1].SetValue("RUN", _data.runs.ToString());
            // The third slot shows batting average for ODI and strike rate for other match types.
            if(data.matchType == MatchType.ODI)
                propertyViews[2].SetValue("BT.AVG", _data.average.ToString());
            else
                propertyViews[2].SetValue("SR", _data.strikeRrate.ToString());
            propertyViews[3].SetValue("HS", _data.highestScore.ToString());
            propertyViews[4].SetValue("100'S", _data.total100s.ToString());
            propertyViews[5].SetValue("50'S", _data.total50s.ToString());
            propertyViews[6].SetValue("WKTS", _data.wickets.ToString());
            propertyViews[7].SetValue("BB", _data.bestBowling.ToString());
            propertyViews[8].SetValue("B.AVG", _data.bowlingAverage.ToString());
            propertyViews[9].SetValue("ECO", _data.economy.ToString());
            // Only the economy value changes alignment: centred for ODI, right-aligned otherwise.
            propertyViews[9].value.alignment = (data.matchType == MatchType.ODI ) ? TextAnchor.MiddleCenter : TextAnchor.MiddleRight;
        }	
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
}

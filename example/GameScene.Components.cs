/*
 * Builds the scene's remaining components: a TempTest root, a TestData1 root that talks to a local
 * card server, and a "Components" root holding sample controls and card views. BuildComponents
 * creates the card server at most once per program run and publishes its address under the host
 * name TestData1 uses. It then fills the controls and the card views under one shared parent. The
 * card views share one role sprite array and one helper that places the player picture for ODI and
 * IPL. TestData1Counts watches the TestData1 on its own object and logs the counts once they add
 * up.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The remaining components: TempTest (`key S` logs the round winner by economy), TestData1 with
/// the card server stand-in it posts to, and, on the "Components" object, the components that no
/// screen of the other parts places, each with its fields filled as a scene would.
/// </summary>
public static partial class GameScene
{
    /// <summary>The card server TestData1 asks, started once for the program's life.</summary>
    public static CardServer CardServer;

    static partial void BuildComponents()
    {
        TempTest tempTest = Root("TempTest").AddComponent<TempTest>();
        tempTest.bb = new[] { 0f, 4.5f, 6f };

        // The setting CARD_SERVER_PORT chooses the port; without it any free one is taken.
        if (CardServer == null)
            CardServer = new CardServer(Path.Combine(Resources.folder, "CardMasterData.json"),
                int.TryParse(Environment.GetEnvironmentVariable("CARD_SERVER_PORT"), out int port) ? port : 0);
        // A mapping of this host in UNITY_WWW_HOSTS wins over the stand-in.
        WWW.hosts.TryAdd("www.cards-server.example", "127.0.0.1:" + CardServer.Port);
        // TestData1 and TestData1Counts must share this GameObject, because the counter finds
        // TestData1 with GetComponent on its own object and would get null anywhere else.
        GameObject testData = Root("TestData1");
        testData.AddComponent<TestData1>().date = "2018-01-01 00:00:00";
        testData.AddComponent<TestData1Counts>();

        GameObject components = Root("Components");
        // The root gets its RectTransform before any child is built under it.
        components.AddComponent<RectTransform>();
        // Both builders only add children to this transform and do not depend on each other, so
        // their order does not matter.
        BuildControls(components.transform);
        BuildCardViews(components.transform);
    }

    /// <summary>Spinner, progress bar, swipe area, navigation buttons, a corner layout, a
    /// scrolled row, check boxes and a button that greys on click.</summary>
    static void BuildControls(Transform parent)
    {
        Ui.Add<AndroidLoading>(Ui.Node(parent, "Spinner").transform, "Spinner Image");

        GameObject bar = Ui.Node(parent, "Progressbar");
        Progressbar progressbar = bar.AddComponent<Progressbar>();
        // The cast throws InvalidCastException unless the node's transform is a RectTransform. The
        // same holds for every RectTransform cast below.
        progressbar.rectTransform = (RectTransform)bar.transform;
        progressbar.rectTransform.sizeDelta = new Vector2(400, 30);
        progressbar.filleImage = Ui.Image(bar.transform, "Progress Fill").rectTransform;
        // The fill starts 0 wide at the bar's height of 30, so none of it shows against the
        // 400-wide bar at first.
        progressbar.filleImage.sizeDelta = new Vector2(0, 30);

        // The field keeps its own spelling, thresold, and is set to 0.25.
        Ui.Add<GestureRecognition>(parent, "Swipe Area").thresold = 0.25f;

        Navigation navigation = Ui.Add<Navigation>(parent, "Navigation");
        // All three buttons target the one Navigation component, each naming a different handler:
        // back, next and OK.
        Ui.Button(navigation.transform, "Navigation Back", navigation, "OnBackClick");
        Ui.Button(navigation.transform, "Navigation Next", navigation, "OnNextClick");
        Ui.Button(navigation.transform, "Navigation OK", navigation, "OnOkClick");

        GUILayoutUtilityCustom layout = Ui.Add<GUILayoutUtilityCustom>(parent, "Corner Layout");
        layout.UIPosition = GUILayoutUtilityCustom.Position.BottomRight;

        ScrollManager scroll = Ui.Add<ScrollManager>(parent, "Scroll");
        // The ScrollRect sits on the ScrollManager's own object and is kept in scrollRect for the
        // manager.
        scroll.scrollRect = scroll.gameObject.AddComponent<ScrollRect>();
        scroll.viewPorTransform = (RectTransform)Ui.Node(scroll.transform, "Scroll Viewport").transform;
        scroll.viewPorTransform.sizeDelta = new Vector2(350, 100);
        scroll.contenTransform = (RectTransform)Ui.Node(scroll.viewPorTransform, "Scroll Content").transform;
        // The content is 1000 wide inside a 350-wide viewport, so it runs 650 past the visible
        // width. Both are 100 high, so there is nothing to scroll vertically.
        scroll.contenTransform.sizeDelta = new Vector2(1000, 100);
        // Without this link the ScrollRect has no content to move.
        scroll.scrollRect.content = scroll.contenTransform;
        // The spacing of 10 applies to the ten item images added next.
        scroll.space = 10;
        for (int i = 0; i < 10; i++)
            Ui.Image(scroll.contenTransform, "Scroll Item " + i);

        CheckBoxGroup group = Ui.Add<CheckBoxGroup>(parent, "Check Boxes");
        foreach (string name in new[] { "Check ODI", "Check IPL" })
        {
            // Only the first name matches "Check ODI", so the ODI box starts checked and the IPL
            // box unchecked.
            Toggle toggle = Ui.Toggle(group.transform, name, name == "Check ODI");
            // Both CheckBox components get the same CheckBoxGroup instance.
            toggle.gameObject.AddComponent<CheckBox>().group = group;
        }

        Button colorButton = Ui.Button(parent, "Color Button");
        colorButton.gameObject.AddComponent<ClickOnClolorChange>();
    }

    /// <summary>The zoomed card, the six-stat card and the two list items, empty until a card is
    /// set on them.</summary>
    static void BuildCardViews(Transform parent)
    {
        // Enum.GetValues returns the values sorted by value, so sprite i belongs to the i-th
        // CricketPlayerType in that order. Each sprite is named "Role " plus the value's name.
        // This one array goes to both list items below.
        Sprite[] roleSprites = ((CricketPlayerType[])Enum.GetValues(typeof(CricketPlayerType))).Select(t => Ui.Sprite("Role " + t)).ToArray();

        ZoomCardView zoom = Ui.Add<ZoomCardView>(parent, "Zoom Card");
        // The card image sits on the zoom card's own object, while the picture, flag and texts are
        // its children.
        zoom.cardImage = zoom.gameObject.AddComponent<Image>();
        zoom.profileImage = Ui.Image(zoom.transform, "Zoom Player");
        zoom.imagePosition = CardImagePosition(zoom.profileImage);
        zoom.teamFlagImage = Ui.Image(zoom.transform, "Zoom Flag");
        zoom.nameText = Ui.Text(zoom.transform, "Zoom Name");
        zoom.cardType = Ui.Text(zoom.transform, "Zoom Type");
        // Ten stat rows, indexed 0 to 9, each with a name text and a value text as children. Ten
        // is also the length of the stat list in the table card prefab.
        zoom.views = Enumerable.Range(0, 10).Select(i =>
        {
            PropertyView view = Ui.Add<PropertyView>(zoom.transform, "Zoom Stat " + i);
            view.propertyName = Ui.Text(view.transform, "Zoom Stat Name " + i);
            view.value = Ui.Text(view.transform, "Zoom Stat Value " + i);
            return view;
        }).ToArray();

        // Children in the order the card's theme styling reads them: picture, type, name, stats.
        GameObject six = Ui.Node(parent, "Six Card");
        Image sixImage = six.AddComponent<Image>();
        // The Button uses the card's own Image as its target graphic, so its color transitions
        // tint the card face.
        six.AddComponent<Button>().targetGraphic = sixImage;
        SixPropertyCard card = six.AddComponent<SixPropertyCard>();
        card.rectTransform = (RectTransform)six.transform;
        card.cricketPlayerImage = Ui.Image(six.transform, "Six Card Player");
        card.imagePosition = CardImagePosition(card.cricketPlayerImage);
        card.cardTypeText = Ui.Text(six.transform, "Six Card Type");
        card.cardTypeText.gameObject.AddComponent<Outline>();
        card.cricketPlayerNameText = Ui.Text(six.transform, "Six Card Name");
        card.cricketPlayerNameText.gameObject.AddComponent<Outline>();
        // The VerticalLayoutGroup stacks the six stat texts in creation order, from index 0 at the
        // top to index 5.
        VerticalLayoutGroup stats = Ui.Add<VerticalLayoutGroup>(six.transform, "Six Card Stats");
        card.propertyText = Enumerable.Range(0, 6).Select(i =>
        {
            Text text = Ui.Text(stats.transform, "Six Card Stat " + i);
            text.gameObject.AddComponent<Outline>();
            return text;
        }).ToArray();
        card.teamFlagImage = Ui.Image(six.transform, "Six Card Flag");
        card.isOwn = Ui.Image(six.transform, "Six Card Own");
        LongPressEventTrigger press = six.AddComponent<LongPressEventTrigger>();
        // A tap on the trigger calls OnTapToCard on the card through a persistent listener.
        press.onClick.AddPersistentListener(card, "OnTapToCard");
        press.onDoubleClick.AddPersistentListener(card, "OnLongPressToCard");

        GameObject item = Ui.Node(parent, "Card Item");
        item.AddComponent<CanvasGroup>();
        CardItemView cardItem = item.AddComponent<CardItemView>();
        // The background image and the button sit on the item's own object, and the button calls
        // OnTap on this same CardItemView.
        cardItem.bgImage = item.AddComponent<Image>();
        cardItem.btn = item.AddComponent<Button>();
        cardItem.btn.onClick.AddPersistentListener(cardItem, "OnTap");
        cardItem.displayImage = Ui.Image(item.transform, "Card Item Player");
        cardItem.nameText = Ui.Text(item.transform, "Card Item Name");
        cardItem.cardCategoryText = Ui.Text(item.transform, "Card Item Tier");
        cardItem.playerCategoryText = Ui.Text(item.transform, "Card Item Role");
        cardItem.playerRole = Ui.Image(item.transform, "Card Item Role Icon");
        // This is the same array instance given to deckCard, so both items index the same sprites.
        cardItem.playerRoleSprite = roleSprites;

        // The deck item has the same texts and role icon as the card item, but no background field
        // and no button.
        GameObject deckItem = Ui.Node(parent, "Deck Card Item");
        deckItem.AddComponent<CanvasGroup>();
        deckItem.AddComponent<Image>();
        MyDeckCardItemView deckCard = deckItem.AddComponent<MyDeckCardItemView>();
        deckCard.displayImage = Ui.Image(deckItem.transform, "Deck Card Item Player");
        deckCard.nameText = Ui.Text(deckItem.transform, "Deck Card Item Name");
        deckCard.cardCategoryText = Ui.Text(deckItem.transform, "Deck Card Item Tier");
        deckCard.playerCategoryText = Ui.Text(deckItem.transform, "Deck Card Item Role");
        deckCard.playerRole = Ui.Image(deckItem.transform, "Deck Card Item Role Icon");
        deckCard.playerRoleSprite = roleSprites;
    }

    /// <summary>
    /// Adds an ImagePosition to the picture's object and returns it. ODI places the picture 60 up
    /// at 180x180, and IPL places it 70 up at 160x200, the same numbers BuildCardPrefab uses for
    /// the table card.
    /// </summary>
    static ImagePosition CardImagePosition(Image picture)
    {
        ImagePosition position = picture.gameObject.AddComponent<ImagePosition>();
        position.imageSizeScaleODI = new ImageSizeScale { position = new Vector2(0, 60), size = new Vector2(180, 180) };
        position.imageSizeScaleIPL = new ImageSizeScale { position = new Vector2(0, 70), size = new Vector2(160, 200) };
        return position;
    }

    /// <summary>What Unity's inspector shows of TestData1: its counts, printed once they are all
    /// counted.</summary>
    class TestData1Counts : MonoBehaviour
    {
        /// <summary>
        /// Checks the counts every frame until they balance. For example, total 12, deleted 5 and
        /// undeleted 7 give 12 == 12 and trigger the log. The total &gt; 0 test keeps the starting
        /// 0/0/0 state from logging.
        /// </summary>
        void Update()
        {
            TestData1 data = GetComponent<TestData1>();
            if (data.total > 0 && data.deleted + data.undeleted == data.total)
            {
                Debug.Log("TestData1 counts: total " + data.total + ", deleted " + data.deleted + ", undeleted " + data.undeleted);
                // Disabling the component stops further Update calls, so the line is logged once
                // unless something enables it again.
                enabled = false;
            }
        }
    }
}

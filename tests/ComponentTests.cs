/*
 * Exercises the game's UI components, card views and data classes. Each test builds objects with
 * the Ui helpers and sets the public fields a scene would wire up. It then drives time with
 * Engine.Step or Engine.Run and input with Host.Click, Input.Mouse or TestGame.Do, and asserts on
 * the resulting Unity state. Tests in the scene region call TestGame.Start first and find their
 * objects by name, and the save tests use TestGame.Restart to check what survives a reload. Engine
 * state is wiped before every test, and private fields are read by reflection where a component
 * keeps its result hidden.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The remaining components and scripts, each run through the engine stand-in: components are
/// added to objects and frames are run as the scene would; the card views, TempTest and TestData1
/// run in the example's scene.
/// </summary>
public class ComponentTests
{
    /// <summary>
    /// One frame at 30 frames per second, used wherever a test only needs Update to run once.
    /// </summary>
    const float Frame = 1f / 30f;

    /// <summary>
    /// xUnit builds a new instance for every test, so this runs before each one and no objects,
    /// listeners or elapsed time carry over between tests.
    /// </summary>
    public ComponentTests()
    {
        Engine.Clear();
    }

    #region Input components

    /// <summary>
    /// The first box starts on. Pressing the second turns it on too, and pressing the first then
    /// turns the first off. Pressing the second again would leave no box on, so the group must turn
    /// it back on while the first stays off.
    /// </summary>
    [Fact]
    public void CheckBoxGroupTurnsTheLastToggleLeftOnBackOn()
    {
        CheckBoxGroup group = Ui.Add<CheckBoxGroup>(null, "Group");
        Toggle first = CheckBox(group, "First", true);
        Toggle second = CheckBox(group, "Second", false);

        second.Press();
        first.Press();
        Assert.False(first.isOn);
        second.Press();

        Assert.True(second.isOn);
        Assert.False(first.isOn);
    }

    /// <summary>
    /// Builds the box inactive and activates it only after the toggle's state and group are set, so
    /// the components see their final wiring when they are enabled.
    /// </summary>
    static Toggle CheckBox(CheckBoxGroup group, string name, bool isOn)
    {
        GameObject box = Ui.Node(null, name, false);
        Toggle toggle = box.AddComponent<Toggle>();
        toggle.isOn = isOn;
        box.AddComponent<CheckBox>().group = group;
        box.SetActive(true);
        return toggle;
    }

    /// <summary>
    /// Pins the tap timing: a lone tap is reported only after more than 0.1 and at most 0.3 seconds
    /// have passed. A second tap within 0.1 seconds turns the pair into one double click with no
    /// single click.
    /// </summary>
    [Fact]
    public void LongPressEventTriggerTellsOneTapAfterItsWindowFromTwoTaps()
    {
        LongPressEventTrigger trigger = Ui.Add<LongPressEventTrigger>(null, "Card");
        int clicks = 0, doubleClicks = 0;
        trigger.onClick.AddListener(() => clicks++);
        trigger.onDoubleClick.AddListener(() => doubleClicks++);

        Host.Click(trigger.gameObject);
        Engine.Run(0.1f, Frame);
        Assert.Equal(0, clicks);
        Engine.Run(0.2f, Frame);
        Assert.Equal(1, clicks);
        Assert.Equal(0, doubleClicks);

        Host.Click(trigger.gameObject);
        Engine.Run(0.1f, Frame);
        Host.Click(trigger.gameObject);
        // Half a second more lets any pending single click expire, proving none was queued behind
        // the double click.
        Engine.Run(0.5f, Frame);
        Assert.Equal(1, clicks);
        Assert.Equal(1, doubleClicks);
    }

    [Fact]
    public void GestureRecognitionTellsLeftAndRightSwipesPastTheThreshold()
    {
        GestureRecognition gesture = Ui.Add<GestureRecognition>(null, "Swipe");
        gesture.thresold = 0.25f;
        List<string> swipes = new List<string>();
        gesture.onLeftSwap.AddListener(() => swipes.Add("left"));
        gesture.onRightSwap.AddListener(() => swipes.Add("right"));
        // One frame runs before any swipe so the component has started before the first mouse
        // press.
        Engine.Step(Frame);

        // A quarter of the 1280 px wide screen is 320 px.
        Swipe(900, 500);
        // This 200 pixel move to the right stays under the threshold and raises nothing, while the
        // 400 pixel moves before and after it do.
        Swipe(500, 700);
        Swipe(300, 700);

        Assert.Equal(new[] { "left", "right" }, swipes);
    }

    /// <summary>
    /// Presses button 0 at one x and releases it at another, stepping a frame after each so Update
    /// sees the press and the release in separate frames.
    /// </summary>
    static void Swipe(float fromX, float toX)
    {
        Input.Mouse(0, true, new Vector3(fromX, 300));
        Engine.Step(Frame);
        Input.Mouse(0, false, new Vector3(toX, 100));
        Engine.Step(Frame);
    }

    /// <summary>
    /// Each click method raises exactly its own event, and the recorded order matches the call
    /// order.
    /// </summary>
    [Fact]
    public void NavigationPassesEachClickToItsEvent()
    {
        Navigation navigation = Ui.Add<Navigation>(null, "Navigation");
        List<string> events = new List<string>();
        navigation.OnBackPressedEvent.AddListener(() => events.Add("back"));
        navigation.OnNextPressedEvent.AddListener(() => events.Add("next"));
        navigation.OnOKPressedEvent.AddListener(() => events.Add("ok"));

        navigation.OnNextClick();
        navigation.OnOkClick();
        navigation.OnBackClick();

        Assert.Equal(new[] { "next", "ok", "back" }, events);
    }

    #endregion

    #region Layout components

    [Fact]
    public void ProgressbarFillWidthFollowsProgress()
    {
        // The bar is built inactive so both rect transforms are assigned before it is enabled.
        GameObject bar = Ui.Node(null, "Progressbar", false);
        Progressbar progressbar = bar.AddComponent<Progressbar>();
        progressbar.rectTransform = (RectTransform)bar.transform;
        progressbar.rectTransform.sizeDelta = new Vector2(400, 40);
        progressbar.filleImage = (RectTransform)Ui.Node(bar.transform, "Fill").transform;
        progressbar.filleImage.sizeDelta = new Vector2(400, 30);
        bar.SetActive(true);

        // With progress untouched the fill width is 0, and the fill keeps its own height of 30
        // rather than the bar's 40.
        Engine.Step(Frame);
        Assert.Equal(new Vector2(0, 30), progressbar.filleImage.sizeDelta);
        progressbar.progress = 0.5f;
        Engine.Step(Frame);
        // Half of the bar's 400 pixel width gives 200.
        Assert.Equal(new Vector2(200, 30), progressbar.filleImage.sizeDelta);

        // Smooth progress closes a deltaTime share of the gap each frame.
        progressbar.smoothProgress = true;
        progressbar.progress = 1;
        // Moving from 0.5 towards 1 with a 0.25 second step gives 0.5 + (1 − 0.5) × 0.25 = 0.625,
        // and 0.625 × 400 = 250.
        Engine.Step(0.25f);
        Assert.Equal(250, progressbar.filleImage.sizeDelta.x, 3);
    }

    [Fact]
    public void GUILayoutUtilityCustomPlacesTheRectForEachPosition()
    {
        GUILayoutUtilityCustom layout = Ui.Add<GUILayoutUtilityCustom>(null, "Layout");
        // The computed rect lives in the private field posRect, so it is read by reflection after
        // each CalculateLayout call.
        FieldInfo posRect = typeof(GUILayoutUtilityCustom).GetField("posRect", BindingFlags.Instance | BindingFlags.NonPublic);
        // Screen 1280 x 720, a 100 x 100 rect with margins of 10.
        var expected = new Dictionary<GUILayoutUtilityCustom.Position, Vector2>
        {
            { GUILayoutUtilityCustom.Position.TopLeft, new Vector2(10, 10) },
            { GUILayoutUtilityCustom.Position.TopCenter, new Vector2(580, 10) },
            { GUILayoutUtilityCustom.Position.TopRight, new Vector2(1170, 10) },
            { GUILayoutUtilityCustom.Position.MiddleLeft, new Vector2(10, 300) },
            { GUILayoutUtilityCustom.Position.MiddleCenter, new Vector2(580, 300) },
            { GUILayoutUtilityCustom.Position.MiddleRight, new Vector2(1170, 300) },
            { GUILayoutUtilityCustom.Position.BottomLeft, new Vector2(10, 610) },
            { GUILayoutUtilityCustom.Position.BottomCenter, new Vector2(580, 610) },
            { GUILayoutUtilityCustom.Position.BottomRight, new Vector2(1170, 610) },
        };

        // Edge positions sit one margin in from the screen edge, for example 1280 − 100 − 10 =
        // 1170. The centred ones are half the screen less half the rect less a margin: 640 − 50 −
        // 10 = 580 and 360 − 50 − 10 = 300. The size stays 100 by 100 for every position.
        foreach (var position in expected)
        {
            layout.UIPosition = position.Key;
            layout.CalculateLayout();
            Rect rect = (Rect)posRect.GetValue(layout);
            Assert.Equal(position.Value, new Vector2(rect.x, rect.y));
            Assert.Equal(new Vector2(100, 100), new Vector2(rect.width, rect.height));
        }
    }

    [Fact]
    public void ScrollManagerKeepsTheChildrenAroundTheScrollPositionActive()
    {
        // Built inactive so the scroll rect, viewport and content are wired and all ten children
        // exist before the manager starts.
        GameObject root = Ui.Node(null, "Scroll", false);
        ScrollManager scroll = root.AddComponent<ScrollManager>();
        scroll.scrollRect = root.AddComponent<ScrollRect>();
        scroll.viewPorTransform = (RectTransform)Ui.Node(root.transform, "Viewport").transform;
        scroll.viewPorTransform.sizeDelta = new Vector2(350, 100);
        scroll.contenTransform = (RectTransform)Ui.Node(scroll.viewPorTransform, "Content").transform;
        scroll.contenTransform.sizeDelta = new Vector2(1000, 100);
        scroll.space = 10;
        for (int i = 0; i < 10; i++)
            Ui.Node(scroll.contenTransform, "Item" + i);
        root.SetActive(true);
        // One frame lets the manager lay out and collect its children before any position is
        // checked.
        Engine.Step(Frame);

        // Ten 100 wide slots in a 350 wide view: five children active, from the first one in view.
        Assert.Equal(260, scroll.childs[2].anchoredPosition.x, 3);
        // No frame is stepped after each position change, so the active window must follow the
        // scroll position at once. The expected strings are five-wide windows: starting at index 2
        // for 0.37, ending on the last child at 1 and starting at the first child at 0.
        scroll.scrollRect.horizontalNormalizedPosition = 0.37f;
        Assert.Equal("0011111000", ActiveChildren(scroll));
        scroll.scrollRect.horizontalNormalizedPosition = 1;
        Assert.Equal("0000011111", ActiveChildren(scroll));
        scroll.scrollRect.horizontalNormalizedPosition = 0;
        Assert.Equal("1111100000", ActiveChildren(scroll));
    }

    /// <summary>
    /// Renders the children's activeSelf flags in child order as a string of 1s and 0s, so a whole
    /// window can be compared at once.
    /// </summary>
    static string ActiveChildren(ScrollManager scroll)
    {
        return string.Concat(scroll.childs.Select(c => c.gameObject.activeSelf ? "1" : "0"));
    }

    [Fact]
    public void ImagePositionTakesTheOdiOrIplLayout()
    {
        // Set copies the chosen match type's position and size onto the object's RectTransform.
        // Switching back to ODI proves each call overwrites the previous one.
        ImagePosition image = Ui.Add<ImagePosition>(null, "Picture");
        image.imageSizeScaleODI.position = new Vector2(0, 40);
        image.imageSizeScaleODI.size = new Vector2(200, 220);
        image.imageSizeScaleIPL.position = new Vector2(10, 20);
        image.imageSizeScaleIPL.size = new Vector2(180, 200);
        RectTransform rect = (RectTransform)image.transform;

        image.Set(MatchType.IPL);
        Assert.Equal(new Vector2(10, 20), rect.anchoredPosition);
        Assert.Equal(new Vector2(180, 200), rect.sizeDelta);
        image.Set(MatchType.ODI);
        Assert.Equal(new Vector2(0, 40), rect.anchoredPosition);
        Assert.Equal(new Vector2(200, 220), rect.sizeDelta);
    }

    #endregion

    #region Highlight and state components

    [Fact]
    public void AndroidLoadingFillsAndSwitchesDirectionOverTime()
    {
        GameObject parent = Ui.Node(null, "Loading");
        AndroidLoading loading = Ui.Add<AndroidLoading>(parent.transform, "Spinner");
        Image image = loading.GetComponent<Image>();
        // The component has already made its Image a filled image before any frame runs.
        Assert.Equal(Image.Type.Filled, image.type);

        // The expected fills match a fill that grows by 1.29 per second, so 0.5 seconds gives
        // 0.645. After 1 second the count of 1.29 has passed 1, so it runs back as 2 − 1.29 = 0.71
        // with the fill turned counter-clockwise.
        Engine.Step(0.5f);
        Assert.Equal(0.645f, image.fillAmount, 4);
        Assert.True(image.fillClockwise);
        Engine.Step(0.5f);
        Assert.Equal(0.71f, image.fillAmount, 4);
        Assert.False(image.fillClockwise);
        // Each of the two steps turns the spinner by 22.82 degrees about z.
        Assert.Equal(2 * 22.82f, loading.transform.localEulerAngles.z, 3);
    }

    [Fact]
    public void AndroidLoadingActiveLoadingTogglesItsParent()
    {
        GameObject parent = Ui.Node(null, "Loading");
        AndroidLoading loading = Ui.Add<AndroidLoading>(parent.transform, "Spinner");
        Image image = loading.GetComponent<Image>();
        Engine.Step(0.5f);

        // ActiveLoading drives the parent's active flag, not the spinner's own.
        loading.ActiveLoading = false;
        Assert.False(parent.activeSelf);
        loading.ActiveLoading = true;
        Assert.True(parent.activeSelf);
        // At 1.29 per second, 0.1 seconds gives the 0.129 checked below, a value 0.6 seconds of
        // running could not give.
        Engine.Step(0.1f);

        // The timer restarted from zero.
        Assert.Equal(0.129f, image.fillAmount, 4);
    }

    [Fact]
    public void HighLightColorPulsesWhileOn()
    {
        HighLightColor highlight = HighLight();
        highlight.color1 = Color.red;
        highlight.ShadowColor1 = Color.black;

        // While on, both images' alpha match a fall of 3 per second from 1: 0.1 seconds gives 0.7
        // and 0.3 seconds gives 0.1, with the shadow matching the border.
        highlight.StartHighLight();
        Engine.Step(0.1f);
        Assert.True(highlight.border.enabled);
        Assert.Equal(0.7f, highlight.border.color.a, 4);
        Assert.Equal(0.7f, highlight.shadow.color.a, 4);
        Engine.Step(0.2f);
        Assert.Equal(0.1f, highlight.border.color.a, 4);

        // Stopping disables the border and leaves its alpha where it was instead of resetting it.
        highlight.StopHighLight();
        Engine.Step(0.1f);
        Assert.False(highlight.border.enabled);
        Assert.Equal(0.1f, highlight.border.color.a, 4);
    }

    [Fact]
    public void HighLightColorTakesTheSpritesOfTheMatchType()
    {
        HighLightColor highlight = HighLight();

        // SetSprite swaps both the border and the shadow sprite by match type, and each call
        // replaces the previous pair.
        highlight.SetSprite(MatchType.IPL);
        Assert.Same(highlight.spriteIPL, highlight.border.sprite);
        Assert.Same(highlight.shadowSpriteIPL, highlight.shadow.sprite);
        highlight.SetSprite(MatchType.ODI);
        Assert.Same(highlight.spriteODI, highlight.border.sprite);
        Assert.Same(highlight.shadowSpriteODI, highlight.shadow.sprite);
    }

    /// <summary>
    /// Builds the card inactive with four distinct named sprites, so Assert.Same can tell which one
    /// each image received.
    /// </summary>
    static HighLightColor HighLight()
    {
        GameObject card = Ui.Node(null, "Highlight", false);
        HighLightColor highlight = card.AddComponent<HighLightColor>();
        highlight.border = Ui.Image(card.transform, "Border");
        highlight.shadow = Ui.Image(card.transform, "Shadow");
        highlight.spriteODI = Ui.Sprite("BorderODI");
        highlight.spriteIPL = Ui.Sprite("BorderIPL");
        highlight.shadowSpriteODI = Ui.Sprite("ShadowODI");
        highlight.shadowSpriteIPL = Ui.Sprite("ShadowIPL");
        card.SetActive(true);
        return highlight;
    }

    /// <summary>
    /// With no CardDatabase instance alive, destroying the header must not leave the component
    /// subscribed to the database's private static update event.
    /// </summary>
    [Fact]
    public void CoinAndCardHeaderLeavesTheDatabaseEventWhenTheDatabaseIsGoneFirst()
    {
        GameObject header = Ui.Node(null, "Header", false);
        CoinAndCardBudgetCount count = header.AddComponent<CoinAndCardBudgetCount>();
        count.coinButton = Ui.Add<Button>(header.transform, "CoinButton");
        count.cardButton = Ui.Add<Button>(header.transform, "CardButton");
        header.SetActive(true);

        // No card database is alive here, as when the scene's teardown took it first.
        UnityEngine.Object.Destroy(header);
        // A frame is stepped so the destroy has completed before the event is inspected.
        Engine.Step(Frame);

        Delegate handlers = (Delegate)typeof(CardDatabase).GetField("onCardDatabaseUpdated", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        // A null delegate means no handlers at all and passes. Otherwise the target of every
        // handler is compared with the component.
        Assert.DoesNotContain(count, handlers == null ? new object[0] : handlers.GetInvocationList().Select(d => d.Target));
    }

    [Fact]
    public void GameRoomDetailsShowsItsFieldsWhenEnabled()
    {
        GameRoomDetails room = Room();
        Assert.Equal(new[] { "Silver Room", "500", "20" }, RoomTexts(room));

        // Texts are filled only on enable, so changing prize leaves 500 shown until the object is
        // disabled and enabled again.
        room.prize = 1000;
        Assert.Equal("500", room.coinsText.text);
        room.gameObject.SetActive(false);
        room.gameObject.SetActive(true);
        Assert.Equal("1000", room.coinsText.text);
    }

    /// <summary>
    /// DisableRoom halves the alpha of every text and image while keeping its colour, and stops the
    /// background taking input. EnableRoom sets alpha back to 1 and input back on.
    /// </summary>
    [Fact]
    public void GameRoomDetailsDisableAndEnableRoomSetAlphaAndInteractable()
    {
        GameRoomDetails room = Room();

        room.DisableRoom();
        Assert.False(room.roomBg.interactable);
        Assert.All(RoomGraphics(room), g => Assert.Equal(new Color(1, 0.5f, 0, 0.5f), g.color));
        room.EnableRoom();
        Assert.True(room.roomBg.interactable);
        Assert.All(RoomGraphics(room), g => Assert.Equal(new Color(1, 0.5f, 0, 1), g.color));
    }

    /// <summary>
    /// Sets every field before activation and gives all graphics one known colour, so the alpha
    /// changes can be checked against it.
    /// </summary>
    static GameRoomDetails Room()
    {
        GameObject go = Ui.Node(null, "Room", false);
        GameRoomDetails room = go.AddComponent<GameRoomDetails>();
        room.roomName = "Silver Room";
        room.prize = 500;
        room.nuumberOfcards = 20;
        room.roomBg = go.AddComponent<Selectable>();
        room.roomNameText = Ui.Text(go.transform, "Name");
        room.coinsText = Ui.Text(go.transform, "Coins");
        room.numberOfCardsText = Ui.Text(go.transform, "Cards");
        room.roomDetailsImages = new[] { Ui.Image(go.transform, "Coin"), Ui.Image(go.transform, "Card") };
        foreach (Graphic g in RoomGraphics(room))
            g.color = new Color(1, 0.5f, 0, 1);
        go.SetActive(true);
        return room;
    }

    static string[] RoomTexts(GameRoomDetails room)
    {
        return new[] { room.roomNameText.text, room.coinsText.text, room.numberOfCardsText.text };
    }

    /// <summary>
    /// All the graphics that DisableRoom and EnableRoom are expected to fade: the three texts
    /// followed by each room detail image.
    /// </summary>
    static IEnumerable<Graphic> RoomGraphics(GameRoomDetails room)
    {
        return new Graphic[] { room.roomNameText, room.coinsText, room.numberOfCardsText }.Concat(room.roomDetailsImages);
    }

    #endregion

    #region Components in the example's scene

    [Fact]
    public void TempTestLogsTheRoundWinnerByEconomyOnS()
    {
        TestGame.Start();

        // bb 0, 4.5 and 6: the lowest economy other than zero wins.
        TestGame.Do("key S");

        // The log line joins the winning value and the player label with no separator, so the
        // check is on that exact text.
        Assert.Contains("4.5Player :1", TestGame.Log);
    }

    [Fact]
    public void TestData1CountsTheEntriesOfTheLocalCardServer()
    {
        // The expected counts come straight from CardMasterData.json. A card whose is_deleted is
        // missing or null counts as not deleted.
        JArray cards = (JArray)JObject.Parse(File.ReadAllText(Path.Combine(Resources.folder, "CardMasterData.json")))["allCards"];
        int deleted = cards.Count(c => (bool?)c["is_deleted"] == true);
        TestGame.Start();
        TestData1 data = TestGame.Find<TestData1>("TestData1");

        // The totals are not ready after one frame, so frames are stepped with short sleeps until
        // deleted and undeleted add up to the card count or 600 frames pass. The asserts then
        // report any shortfall.
        for (int frame = 0; frame < 600 && data.deleted + data.undeleted < cards.Count; frame++)
        {
            Engine.Step(Host.FrameStep);
            Thread.Sleep(5);
        }

        Assert.Equal(cards.Count, data.total);
        Assert.Equal(deleted, data.deleted);
        Assert.Equal(cards.Count - deleted, data.undeleted);
    }

    [Fact]
    public void ClickOnClolorChangeGreysOnClickAndTurnsWhiteOnGameReset()
    {
        TestGame.Start();
        Image image = TestGame.Find<Image>("Color Button");

        // A click greys the button and ResetAllData turns it white again. Disabling the object
        // after a second click also restores white.
        TestGame.Do("click Color Button");
        Assert.Equal(Color.gray, image.color);
        GameManager.instance.ResetAllData();
        Assert.Equal(Color.white, image.color);
        TestGame.Do("click Color Button");
        image.gameObject.SetActive(false);
        Assert.Equal(Color.white, image.color);
    }

    [Fact]
    public void ZoomCardViewShowsTheCardWithItsMatchTypesStatAndTheme()
    {
        TestGame.Start();
        ZoomCardView zoom = TestGame.Find<ZoomCardView>("Zoom Card");
        // Both cards are Gold, so the theme colour stays the same and only the match type changes
        // between the two calls.
        CricketPlayer odi = Card(MatchType.ODI), ipl = Card(MatchType.IPL);

        zoom.SetData(odi);
        // For an ODI card, views 0, 2 and 7 show matches, batting average and best bowling. For
        // IPL, view 2 shows strike rate instead.
        Assert.Equal(new[] { "MAT", odi.matches.ToString(), "BT.AVG", odi.average.ToString(), "BB", odi.bestBowling.ToString() },
            new[] { 0, 2, 7 }.SelectMany(i => new[] { zoom.views[i].propertyName.text, zoom.views[i].value.text }));
        Assert.Equal(new[] { odi.name.ToUpper(), "GOLD" }, new[] { zoom.nameText.text, zoom.cardType.text });
        Assert.Same(Theme(CardGraphicType.Big10AttributeCard, false).mainSprite, zoom.cardImage.sprite);
        Assert.Same(CardDatabase.instance.GetPlayerSprite(odi.uniqueId), zoom.profileImage.sprite);
        // The profile image frame is 180 by 180 for ODI and 160 by 200 for IPL.
        Assert.Equal(new Vector2(180, 180), zoom.imagePosition.GetComponent<RectTransform>().sizeDelta);

        zoom.SetData(ipl);
        Assert.Equal(new[] { "SR", ipl.strikeRrate.ToString() }, new[] { zoom.views[2].propertyName.text, zoom.views[2].value.text });
        Assert.Same(Theme(CardGraphicType.Big10AttributeCard, true).mainSprite, zoom.cardImage.sprite);
        Assert.Equal(new Vector2(160, 200), zoom.imagePosition.GetComponent<RectTransform>().sizeDelta);
    }

    [Fact]
    public void SixPropertyCardShowsACardAndBlocksInputOnNone()
    {
        TestGame.Start();
        SixPropertyCard six = TestGame.Find<SixPropertyCard>("Six Card");
        CricketPlayer card = Card(MatchType.IPL);

        // The six texts show matches, runs, highest score, wickets, best bowling and economy in
        // that order, and passing true shows the isOwn marker.
        six.SetInfo(card, true);
        Assert.Equal(new[] { card.matches, card.runs, card.highestScore, card.wickets }.Select(v => v.ToString()).Concat(new[] { card.bestBowling.ToString(), card.economy.ToString() }),
            six.propertyText.Select(t => t.text));
        Assert.Equal(new[] { "GOLD", card.name.ToUpper() }, new[] { six.cardTypeText.text, six.cricketPlayerNameText.text });
        Assert.Same(Theme(CardGraphicType.Medium6AttributeCard, true).mainSprite, six.GetComponent<Image>().sprite);
        Assert.True(six.isOwn.gameObject.activeSelf);

        // SetInfo with null only blocks the button: data and the displayed name keep the previous
        // card.
        six.SetInfo(null, false);
        Assert.False(six.GetComponent<Button>().interactable);
        Assert.Same(card, six.data);
        Assert.Equal(card.name.ToUpper(), six.cricketPlayerNameText.text);
    }

    [Fact]
    public void CardItemViewShowsACardAndClearsOnNone()
    {
        TestGame.Start();
        CardItemView item = TestGame.Find<CardItemView>("Card Item");
        CricketPlayer card = Card(MatchType.ODI);

        item.SetInfo(card);
        Assert.Equal(new[] { card.name, "Gold", card.cricketPlayerType.ToString() }, new[] { item.nameText.text, item.cardCategoryText.text, item.playerCategoryText.text });
        // playerRoleSprite is indexed by the player type's integer value.
        Assert.Same(item.playerRoleSprite[(int)card.cricketPlayerType], item.playerRole.sprite);
        Assert.Same(CardDatabase.instance.GetPlayerSprite(card.uniqueId), item.displayImage.sprite);
        Assert.True(item.GetComponent<CanvasGroup>().interactable);

        // With null, every text becomes empty, both images are disabled and the CanvasGroup stops
        // taking input.
        item.SetInfo(null);
        Assert.Equal(new[] { "", "", "" }, new[] { item.nameText.text, item.cardCategoryText.text, item.playerCategoryText.text });
        Assert.False(item.displayImage.enabled || item.playerRole.enabled || item.GetComponent<CanvasGroup>().interactable);
    }

    [Fact]
    public void MyDeckCardItemViewColoursDeckCardsAndClearsOnNone()
    {
        TestGame.Start();
        MyDeckCardItemView item = TestGame.Find<MyDeckCardItemView>("Deck Card Item");
        CricketPlayer card = Card(MatchType.IPL);

        // Passing true paints the item green and the one-argument call paints it cyan. Null clears
        // texts and images but keeps the last colour.
        item.SetInfo(card, true);
        Assert.Equal(Color.green, item.GetComponent<Image>().color);
        Assert.Equal(new[] { card.name, "Gold", card.cricketPlayerType.ToString() }, new[] { item.nameText.text, item.cardCategoryText.text, item.playerCategoryText.text });
        Assert.Same(item.playerRoleSprite[(int)card.cricketPlayerType], item.playerRole.sprite);
        item.SetInfo(card);
        Assert.Equal(Color.cyan, item.GetComponent<Image>().color);
        Assert.True(item.GetComponent<CanvasGroup>().interactable);

        item.SetInfo(null);
        Assert.Equal(Color.cyan, item.GetComponent<Image>().color);
        Assert.Equal(new[] { "", "", "" }, new[] { item.nameText.text, item.cardCategoryText.text, item.playerCategoryText.text });
        Assert.False(item.displayImage.enabled || item.playerRole.enabled || item.GetComponent<CanvasGroup>().interactable);
    }

    /// <summary>
    /// Takes the first Gold card the database offers for the match type, so these tests need at
    /// least one such card in the data, or First throws.
    /// </summary>
    static CricketPlayer Card(MatchType matchType)
    {
        return CardDatabase.instance.RandomCardForPurchase(matchType, CardType.Gold).First();
    }

    /// <summary>
    /// cardColorThemeProperty is indexed by CardType's integer value, and GetProperty then picks
    /// the IPL or other theme for one graphic size.
    /// </summary>
    static ThemeData Theme(CardGraphicType graphic, bool isIPL)
    {
        return GameManager.instance.cardColorThemeProperty[(int)CardType.Gold].GetProperty(isIPL, graphic);
    }

    #endregion

    #region Saved game data

    [Fact]
    public void GameDataKeepsOtherAndMasterDataAcrossARestart()
    {
        TestGame.Start();
        CardDatabase database = CardDatabase.instance;
        database.Coins = 1234;
        database.Name = "Ann";
        database.GameDifficulty = GameDifficultyMode.Hard;
        database.IsFBconnected = true;
        // SaveOtherGameData stores coins, name, difficulty and the Facebook flag.
        // SaveMasterGameData stores the card list, here with the first card's runs set to 7, and
        // Restart must load both back.
        database.SaveOtherGameData();
        GameData.Instance.allCards[0].runs = 7;
        database.SaveMasterGameData();

        TestGame.Restart();

        Assert.Equal(new object[] { 1234, "Ann", GameDifficultyMode.Hard, true },
            new object[] { CardDatabase.instance.Coins, CardDatabase.instance.Name, CardDatabase.instance.GameDifficulty, CardDatabase.instance.IsFBconnected });
        // The saved master data, not the shipped file, is loaded again.
        Assert.Equal(7, GameData.Instance.allCards[0].runs);
    }

    [Fact]
    public void GameDataDropsDeckCardsNoLongerOwnedOnLoad()
    {
        TestGame.Start();
        CricketPlayer kept = Card(MatchType.IPL), dropped = CardDatabase.instance.RandomCardForPurchase(MatchType.IPL, CardType.Silver).First();
        GameData.Instance.myCards.AddRange(new[] { kept, dropped });
        CardDatabase.instance.AddCardToMyDeck(kept, MatchType.IPL);
        CardDatabase.instance.AddCardToMyDeck(dropped, MatchType.IPL);
        // The deck is saved holding both cards, but the owned list is then saved without dropped,
        // so on reload the deck refers to a card no longer owned.
        CardDatabase.instance.SaveGameDeckChanges();
        GameData.Instance.myCards.Remove(dropped);
        CardDatabase.instance.SaveMyCards();

        TestGame.Restart();

        // Only kept survives in the IPL deck, and the loader logs the removed card's uniqueId.
        Assert.Equal(kept.uniqueId, Assert.Single(CardDatabase.instance.MyDeckCardsForIPL).uniqueId);
        Assert.Contains("Player removed " + dropped.uniqueId, TestGame.Log);
    }

    [Fact]
    public void MergeMyCardsReplacesCardsByIdAppendsNewOnesAndSaves()
    {
        TestGame.Start();
        List<CricketPlayer> all = GameData.Instance.allCards;
        GameData.Instance.myCards.AddRange(new[] { all[0], all[1] });
        CricketPlayer fromServer = (CricketPlayer)all[0].Clone();
        fromServer.numberOfCardsCount = 3;

        // fromServer shares the uniqueId of all[0], so it replaces that entry in place. all[1] is
        // untouched, and all[2], not yet owned, is appended.
        GameData.Instance.MergeMyCards(new List<CricketPlayer> { fromServer, all[2] });

        Assert.Equal(new[] { all[0].uniqueId, all[1].uniqueId, all[2].uniqueId }, GameData.Instance.myCards.Select(c => c.uniqueId));
        Assert.Same(fromServer, GameData.Instance.myCards[0]);
        // Nothing else is saved here, so the count of 3 surviving Restart shows that MergeMyCards
        // saves by itself.
        TestGame.Restart();
        Assert.Equal(new[] { 3, 0, 0 }, CardDatabase.instance.MyCards.Select(c => c.numberOfCardsCount));
    }

    #endregion

    #region Data scripts

    [Fact]
    public void ShareOnTwitterHandsTheEscapedTweetAddressToOpenURL()
    {
        List<string> opened = new List<string>();
        Action<string> open = opened.Add;
        Application.onOpenURL += open;
        try
        {
            // Constructing ShareOnTwitter opens the tweet page at once, with spaces turned into +
            // and & into %26 in the text parameter.
            new ShareOnTwitter("Play cricket & win");
        }
        finally
        {
            // Removed in finally so a throwing constructor cannot leave the handler on the static
            // event for later tests.
            Application.onOpenURL -= open;
        }

        Assert.Equal(new[] { "http://twitter.com/intent/tweet?text=Play+cricket+%26+win&lang=en" }, opened);
    }

    [Fact]
    public void GameConfigRoundTripsThroughJson()
    {
        GameConfig config = new GameConfig(BetType.NoBet, 500, GameDifficultyMode.Hard, GameMode.Multiplayer, MatchType.IPL, 20)
        {
            numberOfPlayers = 3,
            gameLastSyncDate = "2018-03-04 10:20:30"
        };

        // Comparing the two JSON strings covers every serialised field. The field asserts add that
        // the enums and the sync date come back as set, not as defaults.
        GameConfig copy = GameConfig.ToObject(config.ToJson());

        Assert.Equal(config.ToJson(), copy.ToJson());
        Assert.Equal(GameDifficultyMode.Hard, copy.gameDifficultyMode);
        Assert.Equal(BetType.NoBet, copy.betType);
        Assert.Equal(MatchType.IPL, copy.matchType);
        Assert.Equal(3, copy.numberOfPlayers);
        Assert.Equal("2018-03-04 10:20:30", copy.gameLastSyncDate);
    }

    [Fact]
    public void GameConfigCompareDateOrdersTheSyncDates()
    {
        GameConfig config = new GameConfig { gameLastSyncDate = "2018-03-04 10:20:30" };

        // CompareDate is negative when the given time is later than gameLastSyncDate, zero when
        // equal and positive when earlier, down to the second. A string not in the year-month-day
        // form throws FormatException.
        Assert.True(config.CompareDate("2018-03-04 10:20:31") < 0);
        Assert.Equal(0, config.CompareDate("2018-03-04 10:20:30"));
        Assert.True(config.CompareDate("2017-12-31 23:59:59") > 0);
        Assert.Throws<FormatException>(() => config.CompareDate("04/03/2018"));
    }

    [Fact]
    public void NetworkPlayerConfigRoundTripsThroughJson()
    {
        // vieID on the copy is filled from the NetworkPlayer's guid.
        NetworkPlayer player = new NetworkPlayer { guid = "guid-7", index = 2 };
        NetworkPlayerConfig config = new NetworkPlayerConfig("Ann", player, 3, true);

        NetworkPlayerConfig copy = NetworkPlayerConfig.ToObject(config.ToJson());

        Assert.Equal("guid-7", copy.vieID);
        Assert.Equal("Ann", copy.playerName);
        Assert.Equal(3, copy.characterID);
        Assert.True(copy.isServer);
        Assert.Equal("guid-7", copy.networkPlayer.guid);
        Assert.Equal(2, copy.networkPlayer.index);
    }

    [Fact]
    public void HigherIntegerAndFloatPropertiesWin()
    {
        // CompareTo returns 1, −1 or 0, and the larger value wins for both integer and float
        // properties, for example a 90.5 strike rate over 80.
        Assert.Equal(1, new RunsProperty { value = 50 }.CompareTo(new RunsProperty { value = 40 }));
        Assert.Equal(-1, new MatchsProperty { value = 4 }.CompareTo(new MatchsProperty { value = 40 }));
        Assert.Equal(0, new WicketsProperty { value = 7 }.CompareTo(new WicketsProperty { value = 7 }));
        Assert.Equal(1, new StrikeRateProperty { value = 90.5f }.CompareTo(new StrikeRateProperty { value = 80 }));
        Assert.Equal(-1, new AverageProperty { value = 20 }.CompareTo(new AverageProperty { value = 30.5f }));
    }

    [Fact]
    public void LowerBowlingAverageAndEconomyWinAndZeroLoses()
    {
        // For bowling average and economy the smaller figure wins, but 0 counts as no figure: it
        // loses to any other value and ties only with another 0.
        foreach (Func<float, FloatProperty> make in new Func<float, FloatProperty>[] { v => new BowlingAverageProperty { value = v }, v => new EconomyProperty { value = v } })
        {
            Assert.Equal(1, make(20).CompareTo(make(30)));
            Assert.Equal(-1, make(30).CompareTo(make(20)));
            Assert.Equal(0, make(0).CompareTo(make(0)));
            Assert.Equal(-1, make(0).CompareTo(make(25.5f)));
            Assert.Equal(1, make(25.5f).CompareTo(make(0)));
        }
    }

    [Fact]
    public void BestBowlingWinsOnWicketsThenRuns()
    {
        // make takes wickets first while the BestBowling constructor takes runs first, so make(5,
        // 40) is 5 wickets for 40 runs.
        Func<int, int, BestBowlingProperty> make = (wickets, runs) => new BestBowlingProperty { value = new BestBowling(runs, wickets) };

        // More wickets win whatever the runs, so 5 for 40 beats 4 for 10. With equal wickets fewer
        // runs win, so 5 for 20 beats 5 for 30.
        Assert.Equal(1, make(5, 40).CompareTo(make(4, 10)));
        Assert.Equal(-1, make(3, 10).CompareTo(make(4, 40)));
        Assert.Equal(1, make(5, 20).CompareTo(make(5, 30)));
        Assert.Equal(-1, make(5, 30).CompareTo(make(5, 20)));
        Assert.Equal(1, make(0, 30).CompareTo(make(0, 20)));
        Assert.Equal(0, make(2, 30).CompareTo(make(2, 30)));
    }

    [Fact]
    public void CricketPlayerEqualsAndOrdersByUniqueId()
    {
        CricketPlayer a = new CricketPlayer { uniqueId = "A1", firstName = "Ann", runs = 10 };

        // Equality looks only at uniqueId, so a card with other names and runs is equal. OrderBy
        // with the card itself as key sorts by id.
        Assert.True(a.Equals(new CricketPlayer { uniqueId = "A1", firstName = "Bob", runs = 90 }));
        Assert.False(a.Equals(new CricketPlayer { uniqueId = "A2", firstName = "Ann", runs = 10 }));
        Assert.Equal(new[] { "A1", "B2", "C3" }, new List<CricketPlayer> { new CricketPlayer { uniqueId = "C3" }, new CricketPlayer { uniqueId = "A1" }, new CricketPlayer { uniqueId = "B2" } }
            .OrderBy(p => p).Select(p => p.uniqueId));
    }

    [Fact]
    public void CricketPlayerCloneCopiesTheWholeCard()
    {
        CricketPlayer player = new CricketPlayer
        {
            uniqueId = "P9", firstName = "Ann", lastName = "Lee", teamId = "T1", numberOfCardsCount = 3,
            matchType = MatchType.IPL, cardType = (CardType)1, runs = 321, bestBowling = new BestBowling(20, 4), economy = 4.5f, profilePictureName = "ann"
        };

        // The clone must keep uniqueId, so it is Equal, and also every other field set here,
        // including the BestBowling value.
        CricketPlayer clone = (CricketPlayer)player.Clone();

        Assert.True(clone.Equals(player));
        Assert.Equal(new object[] { MatchType.IPL, (CardType)1, 321, new BestBowling(20, 4), 4.5f, "ann" },
            new object[] { clone.matchType, clone.cardType, clone.runs, clone.bestBowling, clone.economy, clone.profilePictureName });
        Assert.Equal(new object[] { "Ann", "Lee", "T1", 3 }, new object[] { clone.firstName, clone.lastName, clone.teamId, clone.numberOfCardsCount });
    }

    [Fact]
    public void PlayersCompareByIdAndWithNull()
    {
        Player ann = new Player { uniqueId = "A1" };
        PlayerWithCard seat = new PlayerWithCard { player = ann };

        // Player and PlayerWithCard overload == and != so that equal ids, or the same wrapped
        // player, compare equal, and null on either side or both compares without throwing.
        Assert.True(ann == new Player { uniqueId = "A1" } && ann != null && null != ann && (Player)null == null);
        Assert.True(seat == new PlayerWithCard { player = ann } && seat != null && null != seat && (PlayerWithCard)null == null);
    }

    [Fact]
    public void CricketPlayerRandomDataStaysInItsRanges()
    {
        CricketPlayer player = new CricketPlayer();
        // 200 draws loosely check that every generated integer stays within 5 to 998, every float
        // within 5 to 999, and that each enum field holds a defined member.
        for (int i = 0; i < 200; i++)
        {
            player.RandomData();
            Assert.All(new[] { player.matches, player.runs, player.highestScore, player.total100s, player.total50s, player.wickets, player.bestBowling.runs, player.bestBowling.wickets },
                v => Assert.InRange(v, 5, 998));
            Assert.All(new[] { player.bowlingAverage, player.economy, player.average, player.strikeRrate }, v => Assert.InRange(v, 5f, 999f));
            Assert.True(Enum.IsDefined(player.matchType) && Enum.IsDefined(player.cardType) && Enum.IsDefined(player.cricketPlayerType));
        }
    }

    #endregion
}

/*
 * Exercises the game's own components on the engine of the tests: level loading and endless
 * sections, and UI widgets built on the UI classes (button, grey text, gradient, recycling list,
 * two page views). It also covers the rod bending script, the vibrator test screen, the smooth
 * follower, the JSON wrappers, the coroutine host and skins. Tests that need the scene use
 * Game.Start, while the rest use Game.Empty and build their objects here through Node, so
 * components wake only after their fields are set. Time is advanced with Wait or Commands.Frames,
 * and results are read from object state and from console output taken through Since.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class PartsTests
{
    static readonly PointerEventData Pointer = new PointerEventData(null);
    static readonly Color Red = new Color(1, 0, 0, 1);

    // A node made inactive, given its parts and fields, then activated, as a loaded prefab wakes.
    static GameObject Node(string name, Transform parent, Vector2 size, Action<GameObject> set = null)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.SetActive(false);
        go.transform.SetParent(parent, false);
        ((RectTransform)go.transform).sizeDelta = size;
        set?.Invoke(go);
        go.SetActive(true);
        return go;
    }

    /// <summary>
    /// Sorted names of active children only, so items the list has hidden in its pool are left out.
    /// </summary>
    static string[] Names(Transform t) =>
        t.Cast<Transform>().Where(c => c.gameObject.activeSelf).Select(c => c.name).OrderBy(n => n).ToArray();

    /// <summary>
    /// Counts output lines equal, after trimming, to the given line; it is used on the whole output
    /// to count pulses.
    /// </summary>
    static int Count(string output, string line) => output.Split('\n').Count(l => l.Trim() == line);

    /// <summary>
    /// Top-level instantiated copies, which in these tests are the loaded level or the endless
    /// sections.
    /// </summary>
    static Transform[] Clones() =>
        Object.FindObjectsOfType<Transform>().Where(t => t.parent == null && t.name.EndsWith("(Clone)")).ToArray();

    /// <summary>
    /// Heights of those copies, lowest first.
    /// </summary>
    static float[] Sections() => Clones().Select(t => t.position.y).OrderBy(y => y).ToArray();

    [Fact]
    public void LoadLevelBuildsItsMarkersAndDropsThePreviousLevel()
    {
        using var g = Game.Start();
        var b = Levelbuilder.Instance;
        // Level 1 is expected to put its start marker at y 2, its finish box at y 36 (the level
        // length) and the start camera at z -14.
        b.LoadLevel(1);
        var start = b.GetCurrentLevelStart();
        Assert.Equal(2f, start.position.y);
        Assert.Equal(36f, b.GetLevelLength());
        Assert.Equal(-14f, b.GetStartCameraTrans().position.z);
        Assert.Equal(36f, b.GetFinalBox().transform.position.y);
        // Loading again destroys the old copy; one frame later the old marker compares equal to
        // null, as destroyed engine objects do, and one level copy remains.
        b.LoadLevel(1);
        Commands.Frames(1);
        Assert.True(start == null);
        Assert.Single(Clones());
        // An unknown level logs an error and still drops the current level, leaving no start
        // marker.
        b.LoadLevel(9);
        Assert.Contains("Error: no level prefab was found : 9", g.Since());
        Commands.Frames(1);
        Assert.Empty(Clones());
        Assert.Null(b.GetCurrentLevelStart());
    }

    [Fact]
    public void EndlessModeStacksSectionsFromTheStartAndBuildsMoreAsTheBallClimbs()
    {
        using var g = Game.Start();
        var m = LevelMaker.Instance;
        // With StartY 5 the first build stacks three sections 12 apart, at 5, 17 and 29, and moves
        // the end ring to y -100.
        m.StartY = 5;
        m.MakeInfinitLevel();
        Assert.Equal(new[] { 5f, 17f, 29f }, Sections());
        Assert.Equal(-100f, GameData.Instance.EndRingRoot.transform.position.y);
        var ball = PlayerControll.Instance.ballRigidBody.transform;
        // With the ball at 17, the second section's height, nothing new is built; at 18 three more
        // follow at 41, 53 and 65, and the height becomes 77, twelve above the top section.
        ball.position = new Vector3(0, 17, 0);
        m.UpdateLevel();
        Assert.Equal(3, Sections().Length);
        ball.position = new Vector3(0, 18, 0);
        m.UpdateLevel();
        Assert.Equal(new[] { 5f, 17f, 29f, 41f, 53f, 65f }, Sections());
        Assert.Equal(77, m.GetLevelHeight());
    }

    [Fact]
    public void EndlessTiersFollowTheHeightAndTheLastTierServesAboveIt()
    {
        using var g = Game.Start();
        var m = LevelMaker.Instance;
        // Tier bounds by height: below 500 is tier 0, then tier 1 from 500, 2 from 1500, 3 from
        // 10000 and 4 from 15000.
        Assert.Equal(new[] { 0, 1, 1, 2, 2, 3, 3, 4 },
            new[] { 499f, 500, 1499, 1500, 9999, 10000, 14999, 15000 }.Select(m.GetDifficultLevel));
        // Two builds of 12 sections, at 600 and at 20000, give 24 copies, none of them from the
        // prefab named 0.
        m.InfinitBuildNum = 12;
        m.StartY = 600;
        m.MakeInfinitLevel();
        m.StartY = 20000;
        m.MakeInfinitLevel();
        var names = Clones().Select(t => t.name).ToList();
        Assert.Equal(24, names.Count);
        Assert.DoesNotContain("0(Clone)", names);
    }

    [Fact]
    public void GameButtonPlaysTheClickSound()
    {
        using var g = Game.Start();
        // A click on the setting button plays the click sound.
        Assert.Contains("Sound: click", g.Run("click MainUI/SettingButton"));
    }

    [Fact]
    public void ButtonCooldownBlocksClicksForCDTimerSeconds()
    {
        using var g = Game.Start();
        // A bare UIButton placed under the UI root so the click command can find it by name.
        var b = new GameObject("Btn", typeof(UIButton)).GetComponent<UIButton>();
        b.transform.SetParent(GameObject.Find("/UIRoot/Middle").transform, false);
        b.CDTimer = 0.5f;
        Assert.Contains("Sound: click", g.Run("click Btn"));
        // With CDTimer 0.5 a second click right away and another 0.4 s later are both refused; 0.6
        // s after the first accepted click it is accepted again.
        Assert.Contains("Btn is not clickable now", g.Run("click Btn", "wait 0.4", "click Btn"));
        Assert.Contains("Sound: click", g.Run("wait 0.2", "click Btn"));
        // With no cooldown, a click is expected to leave the image's raycast target on.
        b.CDTimer = 0;
        g.Wait(0.6f);
        b.OnPointerClick(Pointer);
        Assert.True(b.image.raycastTarget);
    }

    [Fact]
    public void ButtonReportsHoverAndPressIgnoresSubmitAndPlaysItsChosenSound()
    {
        using var g = Game.Empty();
        var b = new GameObject("Btn", typeof(UIButton)).GetComponent<UIButton>();
        var seen = new List<string>();
        // Hover and press callbacks get true on enter and down and false on up and exit, in call
        // order.
        b.onHover = h => seen.Add("hover " + h);
        b.onPress = p => seen.Add("press " + p);
        b.OnPointerEnter(Pointer);
        b.OnPointerDown(Pointer);
        b.OnPointerUp(Pointer);
        b.OnPointerExit(Pointer);
        Assert.Equal(new[] { "hover True", "press True", "press False", "hover False" }, seen);
        // Submit plays no sound; only a pointer click does.
        b.OnSubmit(Pointer);
        Assert.DoesNotContain("Sound", g.Since());
        // SetBtnSound changes the sound name used on click, and SetBtnNeedSound(false) silences
        // clicks.
        b.SetBtnSound("hit");
        b.OnPointerClick(Pointer);
        Assert.Contains("Sound: hit", g.Since());
        b.SetBtnNeedSound(false);
        b.OnPointerClick(Pointer);
        Assert.DoesNotContain("Sound", g.Since());
    }

    [Fact]
    public void TextTurnsGreyAndBackWithItsOutline()
    {
        using var g = Game.Empty();
        Outline outline = null;
        UIText t = null;
        // Outline and UIText are added while the node is inactive, so the text wakes with red as
        // its colour and its grey colour already set.
        Node("T", null, new Vector2(100, 20), go =>
        {
            outline = go.AddComponent<Outline>();
            outline.effectColor = Color.black;
            t = go.AddComponent<UIText>();
            t.color = Red;
            t.colorGray = Color.gray;
        });
        // SetGray(true) switches the text to colorGray and the outline to outlineColor.Gray;
        // SetGray(false) restores both, red and the outline's original black.
        t.outlineColor.Gray = Color.white;
        t.SetGray(true);
        Assert.Equal(Color.gray, t.color);
        Assert.Equal(Color.white, outline.effectColor);
        t.SetGray(false);
        Assert.Equal(Red, t.color);
        Assert.Equal(Color.black, outline.effectColor);
    }

    [Fact]
    public void GradientColoursBottomToTopAndEmptyForRaycastBuildsNothing()
    {
        using var g = Game.Empty();
        var img = Node("G", null, new Vector2(100, 40), go => go.AddComponent<Image>()).GetComponent<Image>();
        img.gameObject.AddComponent<UnityEngine.UI.Gradient>();
        // The 100 by 40 quad is two triangles, so six vertices in the built stream; the gradient
        // gives red 255 to the top vertices (positive y) and 0 to the bottom ones.
        img.Rebuild(CanvasUpdate.PreRender);
        Assert.Equal(6, img.builtVertices.Count);
        Assert.All(img.builtVertices, v => Assert.Equal(v.position.y > 0 ? 255 : 0, (int)v.color.r));
        // EmptyForRaycast produces no vertices but still catches raycasts.
        var empty = new GameObject("E", typeof(EmptyForRaycast)).GetComponent<EmptyForRaycast>();
        empty.Rebuild(CanvasUpdate.PreRender);
        Assert.Empty(empty.builtVertices);
        Assert.True(empty.raycastTarget);
    }

    /// <summary>
    /// Builds a 200 by 200 view with a ScrollRect, a content node of the same size and a UIDynamic
    /// of 100 by 100 cells, all wired before activation; returns the list, its content and the
    /// scroll rect.
    /// </summary>
    static UIDynamic DynamicList(UIDynamic.Arrangement arrangement, out RectTransform content, out ScrollRect sr)
    {
        var item = new GameObject("Item", typeof(Image));
        RectTransform c = null;
        ScrollRect r = null;
        var view = Node("View", null, new Vector2(200, 200), go =>
        {
            r = go.AddComponent<ScrollRect>();
            c = Node("Content", go.transform, new Vector2(200, 200)).GetComponent<RectTransform>();
            r.content = c;
            var l = go.AddComponent<UIDynamic>();
            l.scrollRect = r;
            l.content = c;
            l.goItemPrefab = item;
            l.cellWidth = l.cellHeight = 100;
            l.arrangement = arrangement;
        });
        (content, sr) = (c, r);
        return view.GetComponent<UIDynamic>();
    }

    [Fact]
    public void DynamicListReusesItemsWhenScrolledJumpsAndShrinks()
    {
        using var g = Game.Empty();
        var list = DynamicList(UIDynamic.Arrangement.Vertical, out var content, out var sr);
        var updated = new List<int>();
        var collected = new List<int>();
        list.UpdateItem = (_, i) => updated.Add(i);
        list.CollectItem = (_, i) => collected.Add(i);
        // 20 items of 100 make the content 2000 high, and Init fills items 0 to 4.
        list.Init(20);
        Assert.Equal(2000f, content.sizeDelta.y);
        Assert.Equal(new[] { 0, 1, 2, 3, 4 }, updated);
        updated.Clear();
        // The range is 2000 - 200 = 1800, so the setter puts content y at (250 / 1800) * 1800 =
        // 250: items 2 to 6 are now in use, 5 and 6 newly filled, and 1 and 0 handed back in that
        // order.
        sr.verticalNormalizedPosition = 1 - 250f / 1800;
        Assert.Equal(new[] { 5, 6 }, updated);
        Assert.Equal(new[] { 1, 0 }, collected);
        Assert.Equal(new[] { "00002", "00003", "00004", "00005", "00006" }, Names(content));
        // Jumping to 10 shows items 9 to 13.
        list.JumpToIndex(10);
        Assert.Equal(new[] { "00009", "00010", "00011", "00012", "00013" }, Names(content));
        // Shrinking to 8 items makes the content 800 high and pulls its y back to the new range of
        // 600, leaving 6 and 7 active while all five pooled children stay under the content.
        list.Init(8);
        Assert.Equal(new[] { 800f, 600f }, new[] { content.sizeDelta.y, content.anchoredPosition.y });
        Assert.Equal(new[] { "00006", "00007" }, Names(content));
        Assert.Equal(5, content.childCount);
    }

    [Fact]
    public void HorizontalDynamicListCentresAJumpWithItsSpacingAndStaysInRangeWhenShrunk()
    {
        using var g = Game.Empty();
        var list = DynamicList(UIDynamic.Arrangement.Horizontal, out var content, out _);
        // Horizontal content is 20 * 100 + 19 * 10 = 2190 wide; item 10 starts at 10 * 110 = 1100
        // and centres at 1150, so centring it in the 200 view gives x = -(1150 - 100) = -1050.
        list.widthSpace = 10;
        list.Init(20);
        Assert.Equal(2190f, content.sizeDelta.x);
        list.JumpToIndex(10);
        Assert.Equal(-1050f, content.anchoredPosition.x, 2);
        // At 8 items the width is 870 and the range 670, so x is clamped to -670, where only item
        // 6 (660 to 760) and item 7 (770 to 870) reach into the view.
        list.Init(8);
        Assert.Equal(-670f, content.anchoredPosition.x, 2);
        Assert.Equal(new[] { "00006", "00007" }, Names(content));
    }

    /// <summary>
    /// A 300 wide ScrollRect view whose content holds four pages, P0 to P3; set adds the page view
    /// component before the node wakes.
    /// </summary>
    static RectTransform Pages(out GameObject view, Action<GameObject> set)
    {
        RectTransform content = null;
        view = Node("Pages", null, new Vector2(300, 200), go =>
        {
            var sr = go.AddComponent<ScrollRect>();
            sr.content = content = Node("Content", go.transform, Vector2.zero).GetComponent<RectTransform>();
            for (int i = 0; i < 4; i++) Node("P" + i, content, Vector2.zero);
            set(go);
        });
        return content;
    }

    [Fact]
    public void PageViewSnapsADragToTheNearestPageAndJumpsToAPage()
    {
        using var g = Game.Empty();
        UIExtensions_PageView pv = null;
        var content = Pages(out _, go =>
        {
            pv = go.AddComponent<UIExtensions_PageView>();
            pv.content = (RectTransform)go.transform.GetChild(0);
            pv._sensitivity = 1;
        });
        var pages = new List<int>();
        int ends = 0;
        pv.OnPageChange = pages.Add;
        pv.OnDragEnd = () => ends++;
        // Page 2 puts the content at -600, two 300 wide pages; with _sensitivity 1 the drag back
        // to -500 is expected to settle on page 1 at -300.
        pv.CurrentPage = 2;
        g.Wait(0.3f);
        Assert.Equal(-600f, content.anchoredPosition.x, 2);
        pv.OnBeginDrag(Pointer);
        content.anchoredPosition = new Vector2(-500, 0);
        pv.OnEndDrag(Pointer);
        g.Wait(0.3f);
        Assert.Equal(-300f, content.anchoredPosition.x, 2);
        // GoToPage arrives within two frames; page 4 is outside pages 0 to 3, so it only warns,
        // and the page changes seen are 2, 1 and 3.
        pv.GoToPage(3);
        Commands.Frames(2);
        Assert.Equal(-900f, content.anchoredPosition.x, 2);
        pv.GoToPage(4);
        Assert.Contains("Warning: 页码不存在", g.Since());
        Assert.Equal(new[] { 2, 1, 3 }, pages);
        Assert.Equal(2, ends);
        Assert.Equal(3, pv.CurrentPage);
    }

    [Fact]
    public void HorizontalPageViewMovesAtMostOnePagePerDragAndJumpsToAPage()
    {
        using var g = Game.Empty();
        var content = Pages(out var view, go => go.AddComponent<PageView_Horizontal>());
        var pv = view.GetComponent<PageView_Horizontal>();
        // InitStart hands the content to the horizontal page view before any page moves.
        pv.InitStart(content);
        var ends = new List<int>();
        pv.OnMoveEnd = ends.Add;
        pv.SetPageTo(2);
        g.Wait(0.3f);
        Assert.Equal(-600f, content.anchoredPosition.x, 2);
        // Passing true jumps at once, so one frame is enough to reach 0.
        pv.SetPageTo(0, true);
        Commands.Frames(1);
        Assert.Equal(0f, content.anchoredPosition.x, 2);
        pv.OnBeginDrag(Pointer);
        // A drag from page 0 to -850 crosses nearly three pages but settles on page 1 at -300, one
        // page from its start.
        content.anchoredPosition = new Vector2(-850, 0);
        pv.OnEndDrag(Pointer);
        g.Wait(0.3f);
        Assert.Equal(-300f, content.anchoredPosition.x, 2);
        // Page 4 does not exist, so nothing moves, and OnMoveEnd has seen 2, 0 and 1.
        pv.SetPageTo(4);
        Assert.False(pv.IsMoving());
        Assert.Equal(new[] { 2, 0, 1 }, ends);
    }

    [Fact]
    public void FishingRodBendsTowardTheTargetKeyAShakesAndStopsItKeyBResumes()
    {
        using var g = Game.Empty();
        var rod = new GameObject("Rod");
        // Five nodes one unit apart up the rod, with the target at x 2 level with the tip.
        var nodes = Enumerable.Range(0, 5).Select(i =>
        {
            var n = new GameObject("N" + i).transform;
            n.SetParent(rod.transform, false);
            n.localPosition = new Vector3(0, i, 0);
            return n;
        }).ToList();
        var target = new GameObject("Target");
        target.transform.localPosition = new Vector3(2, 4, 0);
        var fr = rod.AddComponent<FishingRod>();
        fr._nodes = nodes;
        fr.target = target;
        // After one frame the base stays at 0, the middle node sits at 0.25 and the tip at 1.6,
        // which is 0.8 of the target's x.
        Commands.Frames(1);
        Assert.Equal(new[] { 0f, 0.25f, 1.6f }.Select(x => Math.Round(x, 3)),
            new[] { 0, 2, 4 }.Select(i => Math.Round(nodes[i].localPosition.x, 3)));
        // Key A sends the tip past its rest point and stops the bending, so moving the target to x
        // 4 leaves the tip at 1.6; key B resumes it and the tip goes to 3.2, again 0.8 of the
        // target's x.
        g.Run("key A");
        Assert.True(nodes[4].localPosition.x > 1.61f);
        target.transform.localPosition = new Vector3(4, 4, 0);
        g.Wait(0.5f);
        Assert.Equal(1.6f, nodes[4].localPosition.x, 3);
        g.Run("key B");
        Assert.Equal(3.2f, nodes[4].localPosition.x, 3);
    }

    [Fact]
    public void TestVibratorLabelsTheSlidersAndPulsesTenTimesInAboutNineTenths()
    {
        using var g = Game.Empty();
        // Sliders range from 0 to 1000, so values such as 128 are kept as set.
        Slider S(float v)
        {
            var s = new GameObject("S", typeof(Slider)).GetComponent<Slider>();
            s.maxValue = 1000;
            s.value = v;
            return s;
        }
        Text T() => new GameObject("T", typeof(Text)).GetComponent<Text>();
        var tv = new GameObject("TV").AddComponent<TestVibrator>();
        tv.slider_amplitude = S(128);
        tv.slider_milliseconds = S(40);
        tv.text_sider_amplitude = T();
        tv.text_sider_milliseconds = T();
        // The first frame writes both slider values into their labels.
        Commands.Frames(1);
        Assert.Equal(new[] { "128", "40" }, new[] { tv.text_sider_amplitude.text, tv.text_sider_milliseconds.text });
        // The label shows the raw 200.7, while the pulses below use amplitude 200.
        tv.slider_amplitude.value = 200.7f;
        tv.OnValueChange_Sider_amplitude();
        Assert.Equal("200.7", tv.text_sider_amplitude.text);
        g.Since();
        // Nine pulses by 0.85 s and ten by 0.95 s fit pulses at 0, 0.1 and so on up to 0.9 s.
        tv.StartVibrator();
        g.Wait(0.85f);
        Assert.Equal(9, Count(g.All, "Vibrate 40 ms, amplitude 200"));
        g.Wait(0.1f);
        Assert.Equal(10, Count(g.All, "Vibrate 40 ms, amplitude 200"));
        // Starting again 0.25 s into a run adds 13 pulses, not 20, which fits the run being
        // replaced: three pulses at 0, 0.1 and 0.2, then a full ten, for 23 in all.
        tv.StartVibrator();
        g.Wait(0.25f);
        tv.StartVibrator();
        g.Wait(1f);
        Assert.Equal(23, Count(g.All, "Vibrate 40 ms, amplitude 200"));
    }

    [Fact]
    public void SmoothFollowerCatchesAMovingTargetWithPredictionAndResets()
    {
        using var g = Game.Empty();
        // Only the follower built with the single argument is expected to keep up, ending within
        // 0.2 units of a point moving at 6 units per second over 180 frames; the one given 0 as
        // second argument lags more than 5 behind.
        var ahead = new SmoothFollowerObj(0.1f);
        var behind = new SmoothFollowerObj(0.1f, 0f);
        var p = Vector3.zero;
        for (int i = 0; i < 180; i++)
        {
            p += new Vector3(6 * Time.deltaTime, 0, 0);
            ahead.Update(p, Time.deltaTime);
            behind.Update(p, Time.deltaTime);
        }
        Assert.Equal(p.x, ahead.GetPosition().x, 0.2);
        Assert.True(behind.GetPosition().x < p.x - 5);
        // Passing true snaps to the given point and clears the velocity.
        Assert.Equal(new Vector3(50, 1, 0), ahead.Update(new Vector3(50, 1, 0), Time.deltaTime, true));
        Assert.Equal(Vector3.zero, ahead.GetVelocity());
    }

    [Fact]
    public void SerializationCarriesListsAndDictionariesThroughJson()
    {
        using var g = Game.Empty();
        // The list wrapper serializes as a target array and the dictionary wrapper as parallel
        // keys and values arrays, and both read back equal.
        var json = JsonUtility.ToJson(new Serialization<string>(new List<string> { "a", "b" }));
        Assert.Equal("{\"target\":[\"a\",\"b\"]}", json);
        Assert.Equal(new[] { "a", "b" }, JsonUtility.FromJson<Serialization<string>>(json).ToList());
        var dict = new Dictionary<int, string> { { 3, "x" }, { 5, "y" } };
        json = JsonUtility.ToJson(new Serialization<int, string>(dict));
        Assert.Equal("{\"keys\":[3,5],\"values\":[\"x\",\"y\"]}", json);
        Assert.Equal(dict, JsonUtility.FromJson<Serialization<int, string>>(json).ToDictionary());
        // With more keys than values, ToDictionary pairs only up to the shorter list, so key 2 is
        // left out.
        var uneven = JsonUtility.FromJson<Serialization<int, string>>("{\"keys\":[1,2],\"values\":[\"a\"]}");
        Assert.Equal(new Dictionary<int, string> { { 1, "a" } }, uneven.ToDictionary());
    }

    [Fact]
    public void CoroutineManagerRunsCoroutinesOnItsOwnObject()
    {
        using var g = Game.Empty();
        var steps = new List<int>();
        IEnumerator Run() { steps.Add(1); yield return new WaitForSeconds(0.5f); steps.Add(2); }
        // The coroutine runs to its first yield inside AddCoroutine, and the rest after the 0.5 s
        // wait.
        CoroutineManager.Instance.AddCoroutine(Run());
        Assert.Equal(new[] { 1 }, steps);
        g.Wait(0.6f);
        Assert.Equal(new[] { 1, 2 }, steps);
        var first = CoroutineManager.Instance;
        // Once the host object is destroyed, the next Instance access creates a new host.
        Object.Destroy(first.gameObject);
        Commands.Frames(1);
        Assert.True(CoroutineManager.Instance != null && CoroutineManager.Instance != first);
    }

    [Fact]
    public void LoadSkinPutsTheSkinOnTheBallAndFallsBackToTheFirst()
    {
        using var g = Game.Start();
        var p = PlayerControll.Instance;
        // Skin 7 is unknown, so the first skin loads in its place; both clones sit at the skin
        // root's origin.
        p.LoadSkin(1);
        p.LoadSkin(7);
        var skins = p.SkinRoot.transform.Cast<Transform>().Where(t => t.name.StartsWith("Skin")).ToList();
        Assert.Equal(new[] { "Skin1(Clone)", "Skin0(Clone)" }, skins.Select(t => t.name));
        Assert.All(skins, t => Assert.Equal(Vector3.zero, t.localPosition));
    }

    [Fact]
    public void SkinManagerAnswersFromTheSkinTableAndDoublesThePrice()
    {
        using var g = Game.Start();
        var s = SkinManager.Instance;
        // The skin table gives types 1 and 2, with ids 6, 7 and 8 in type 2; an unknown id gives a
        // null prefab path, an empty row with id 0 and an error line.
        Assert.Equal(new[] { 1, 2 }, s.GetSkinTypeList());
        Assert.Equal(new uint[] { 6, 7, 8 }, s.GetSpecSkinDataByType(2).Select(d => d.ID));
        Assert.Equal("Ball1", s.GetSkiPrefabPath(3));
        Assert.Null(s.GetSkiPrefabPath(42));
        Assert.Equal(0u, s.GetSkinData(42).ID);
        Assert.Contains("Error: no such id 42", g.Since());
        // The price doubles with each unlocked skin: with 3 unlocked it is 400, which fits 100 * 2
        // * 2 from the 100 at one.
        Assert.Equal(100, s.GetBuySkinPrice());
        PlayerData.Instance.ChangeCollectStatus(4, 1);
        PlayerData.Instance.ChangeCollectStatus(5, 1);
        Assert.Equal(3, s.GetUnLockSkinNum());
        Assert.Equal(400, s.GetBuySkinPrice());
        // Initialising from two rows with no Type set keeps types 1 and 2 and appends type 0.
        var types = new Assets.Config.SkinConfigDataConfig();
        types.AddData(new Assets.Config.SkinConfigData { ID = 20 });
        types.AddData(new Assets.Config.SkinConfigData { ID = 21 });
        s.InitSkinData(types);
        Assert.Equal(new[] { 1, 2, 0 }, s.GetSkinTypeList());
    }
}

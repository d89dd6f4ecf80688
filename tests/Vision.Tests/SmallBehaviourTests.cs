/*
 * Checks the small UI and input behaviours one at a time, each added to a new GameObject and
 * driven through the engine loop's frames, keys, axes and mouse. Where a behaviour reads its
 * fields when it is enabled, the object stays inactive until those fields are set. Private fields
 * and methods are reached through reflection. The constructor resets the loop, so every test
 * starts from an empty scene.
 */
using System.Collections.Generic;
using System.Reflection;
using HinxCor.Unity.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The small behaviours, each on an object as a scene would hold it.
/// </summary>
public class SmallBehaviourTests
{
    public SmallBehaviourTests()
    {
        EngineLoop.Reset();
    }

    [Fact]
    public void AutoFadeScrollBarHidesAFullHandle()
    {
        // A handle that fills the whole bar (size 1) leaves nothing to scroll, and twenty frames
        // let the group fade to alpha 0.
        var go = new GameObject("bar");
        var bar = go.AddComponent<Scrollbar>();
        bar.size = 1;
        go.AddComponent<AutoFadeScrollBar>();
        EngineLoop.RunFrames(20);
        Assert.Equal(0, go.GetComponent<CanvasGroup>().alpha);
        // Shrinking the handle and moving the value brings the bar back to full alpha immediately,
        // without running a frame.
        bar.size = 0.5f;
        bar.value = 0.3f;
        Assert.Equal(1, go.GetComponent<CanvasGroup>().alpha);
    }

    [Fact]
    public void ConnectorLaysTheLineBetweenTwoPoints()
    {
        var from = new GameObject("a").AddComponent<RectTransform>();
        var to = new GameObject("b").AddComponent<RectTransform>();
        // The line runs from (0,0) to (3,4), a 3-4-5 triangle, so its length is 5.
        to.anchoredPosition = new Vector2(3, 4);
        var line = new GameObject("line");
        // The object stays inactive while from and to are set, so the connector sees both points
        // when it is enabled.
        line.SetActive(false);
        var connector = line.AddComponent<ScreenSpace2PointConnector>();
        connector.from = from;
        connector.to = to;
        line.SetActive(true);
        EngineLoop.RunFrame();
        var rect = (RectTransform)line.transform;
        // The line sits at the midpoint: (0+3)/2 and (0+4)/2.
        Assert.Equal(new Vector2(1.5f, 2), rect.anchoredPosition);
        // With width 1 and height 5, the rect's height carries the distance between the two
        // points.
        Assert.Equal(new Vector2(1, 5), rect.sizeDelta);
        // atan(3/4) is 36.87 degrees. The line leans that far clockwise, which Unity reports as
        // 360 - 36.87 = 323.13, and this is checked to one decimal place.
        Assert.Equal(360 - 36.87f, rect.localEulerAngles.z, 1);
    }

    [Fact]
    public void CursorControllerFallsBackToTheFirstCursor()
    {
        var first = new Texture2D(2, 2);
        var go = new GameObject("cursor");
        go.SetActive(false);
        // The array has only a Hand entry, and the test expects the controller to fall back to
        // that first entry's texture.
        go.AddComponent<CursorController>().Cursors = new[] { new CursorAnimation { type = CursorType.Hand, cursor = first } };
        go.SetActive(true);
        EngineLoop.RunFrame();
        Assert.Same(first, Cursor.s_Texture);
    }

    [Fact]
    public void UserButtonStyleRecoloursOnStateAndInteractableChanges()
    {
        var go = new GameObject("button");
        go.SetActive(false);
        var style = go.AddComponent<UserButtonStyle>();
        // The test depends on adding the style also adding a UserButton, which GetComponent then
        // finds.
        var button = go.GetComponent<UserButton>();
        var colour = new ButtonColor { target = go.AddComponent<Image>(), pressed = new Color(1, 0, 0), disabled = new Color(0, 0, 0) };
        // The style's private button and colour list are set while the object is inactive, so they
        // are in place when it is enabled.
        typeof(UserButtonStyle).GetField("_btn", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(style, button);
        typeof(UserButtonStyle).GetField("ColorItems", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(style, new[] { colour });
        // The button is disabled before the object is enabled, so the first frame paints the
        // disabled colour.
        button.interactable = false;
        go.SetActive(true);
        EngineLoop.RunFrame();
        Assert.Equal(colour.disabled, colour.target.color);
        button.interactable = true;
        EngineLoop.RunFrame();
        // normal was never set, so the colour expected here is whatever ButtonColor holds by
        // default for normal.
        Assert.Equal(colour.normal, colour.target.color);
        // The pressed colour needs both the held mouse button and the pointer-down event, and it
        // shows on the next frame.
        EngineLoop.SetMouseButton(0, true);
        ((IPointerDownHandler)button).OnPointerDown(null);
        EngineLoop.RunFrame();
        Assert.Equal(colour.pressed, colour.target.color);
    }

    [Fact]
    public void InputEntryReadsTheKeyOrTheCombosByItsType()
    {
        // Left Control and S together form one combo.
        var ctrlS = new[] { new Events.SKFKeyCombo { keys = new[] { new Events.SKFKey { keyCode = KeyCode.LeftControl }, new Events.SKFKey { keyCode = KeyCode.S } } } };
        var down = new InputEntry { inputType = InputType.KeyDown, key = new Events.SKFKey { keyCode = KeyCode.S } };
        var combo = new InputEntry { inputType = InputType.KeyComboMatch, keyArray = ctrlS };
        EngineLoop.SetKey(KeyCode.S, true);
        // With only S held, the KeyDown entry fires and the combo does not, because Control is up.
        EngineLoop.RunFrame();
        Assert.True(down.CheckInput());
        Assert.False(combo.CheckInput());
        EngineLoop.SetKey(KeyCode.LeftControl, true);
        EngineLoop.RunFrame();
        // One frame later S is still held but is no longer newly pressed, so KeyDown is false
        // while the now-complete combo matches.
        Assert.False(down.CheckInput());
        Assert.True(combo.CheckInput());
        // KeyMatch over the same combo also reports true while both keys are held.
        Assert.True(new InputEntry { inputType = InputType.KeyMatch, keyArray = ctrlS }.CheckInput());
    }

    [Fact]
    public void ImagesAndTextsTakeTheirNativeSize()
    {
        var image = new GameObject("image").AddComponent<RawImage>();
        // The native-size behaviour copies this texture's 64 by 32 pixel size onto the rect.
        image.texture = new Texture2D(64, 32);
        image.gameObject.AddComponent<UIImageNativeSize>();
        var text = new GameObject("text").AddComponent<AutoSizeText>();
        text.fontSize = 10;
        // The rect must equal the text's preferred width and height for these two lines, and must
        // differ from the 100 by 100 that a new rect starts with.
        text.text = "abcd\nef";
        EngineLoop.RunFrame();
        Assert.Equal(new Vector2(64, 32), image.rectTransform.sizeDelta);
        Assert.Equal(new Vector2(text.preferredWidth, text.preferredHeight), text.rectTransform.sizeDelta);
        Assert.NotEqual(new Vector2(100, 100), text.rectTransform.sizeDelta);
    }

    [Fact]
    public void ChildrenAreNamedByIndexAndButtonsLogTheirName()
    {
        var root = new GameObject("root");
        new GameObject("x").transform.SetParent(root.transform);
        new GameObject("y").transform.SetParent(root.transform);
        root.AddComponent<Demo_NameAsChildIndex>();
        EngineLoop.RunFrame();
        // Every transform is renamed to its sibling index followed by " #". The root, listed
        // first, gets 0, x gets 0 and y gets 1.
        Assert.Equal(new[] { "0 #", "0 #", "1 #" }, System.Array.ConvertAll(root.GetComponentsInChildren<Transform>(), t => t.name));

        var logged = new List<string>();
        // Collects the message text of every log line.
        Application.logMessageReceived += (c, s, t) => logged.Add(c);
        // Debug("ok") writes "ok" to the log, where the handler above captures it.
        root.AddComponent<DebugButtonName>().Debug("ok");
        Assert.Contains("ok", logged);
    }

    [Fact]
    public void TheWindowDragsOnlyFromTheTopStripAndOnTheHomePageBetween100AndWidthLess400()
    {
        FlexibleUnityWindowHelper.NormalSizeWithoutFrame();
        new GameObject("drag").AddComponent<VisionDragUnityObject>();
        // A mouse X movement of 5 with the left button held counts as a drag attempt on every
        // frame.
        EngineLoop.SetAxis("Mouse X", 5);
        EngineLoop.SetMouseButton(0, true);
        // top is 10 pixels below the window's top edge, inside the strip, while Screen.height - 30
        // lies outside it.
        int top = Screen.height - 10, w = Screen.width;
        Assert.True(Drags(ApplicationState.Edit, 50, top));
        Assert.False(Drags(ApplicationState.Edit, 50, Screen.height - 30));
        // On the home page only x strictly between 100 and width - 400 drags: 200 does, while 100
        // and width - 400 do not.
        Assert.True(Drags(ApplicationState.TmpManage, 200, top));
        Assert.False(Drags(ApplicationState.TmpManage, 100, top));
        Assert.False(Drags(ApplicationState.TmpManage, w - 400, top));
        // At full size the window does not drag from anywhere, the top strip included.
        FlexibleUnityWindowHelper.FullSizeWithoutFrame();
        Assert.False(Drags(ApplicationState.Edit, 50, Screen.height - 10));
    }

    /// <summary>
    /// Sets the state and the cursor, runs one frame and reports whether the window's position
    /// changed.
    /// </summary>
    static bool Drags(ApplicationState state, float x, float y)
    {
        VisionApp.AppState = state;
        EngineLoop.SetMousePosition(new Vector3(x, y, 0));
        var before = FlexibleUnityWindowHelper.Position;
        EngineLoop.RunFrame();
        return FlexibleUnityWindowHelper.Position != before;
    }

    [Fact]
    public void EscInTheDemoGoesThroughTheLoaderToTheEditorAndTheMenuMakesItsFirstItemAButton()
    {
        var go = new GameObject("Launcher");
        go.SetActive(false);
        // DontDestroyOnLoad keeps the launcher alive through the scene changes that the Escape key
        // triggers.
        Object.DontDestroyOnLoad(go);
        ApplicationLauncherV2.singleton = go.AddComponent<ApplicationLauncherV2>();
        // Calls the launcher's private INIT directly while its object is still inactive.
        typeof(ApplicationLauncherV2).GetMethod("INIT", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(ApplicationLauncherV2.singleton, null);
        new GameObject("demo").AddComponent<Demo_EscToEditor>();
        EngineLoop.SetKey(KeyCode.Escape, true);
        // Two frames after Escape is pressed, scene 4, the loader, is active.
        EngineLoop.RunFrames(2);
        Assert.Equal(4, SceneManager.GetActiveScene().buildIndex);
        // Once the loader's frames have run, scene 2, the editor, takes over.
        EngineLoop.RunFrames(1100);
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);

        var menu = new GameObject("menu").AddComponent<EditorMenu>();
        // The menu's first item is a separator. After one frame the menu turns that first item
        // into a button.
        menu.Items = new[] { new VisionMenuItem { type = MenuItemType.Separator } };
        EngineLoop.RunFrame();
        Assert.Equal(MenuItemType.Button, menu.Items[0].type);
    }
}

/*
 * Checks selection and the move, resize and rotate tools of the 2D editor. Mouse positions are
 * given in world units and passed through the main camera one frame at a time, while a component's
 * Update calls VisionEditorUtility.Run. The constructor builds a 16 by 9 world-unit page around
 * the origin holding two images. Each test then checks selection, panels, poses, the cursor and
 * the history records that result.
 */
using System;
using System.Linq;
using Evravel;
using UnityEngine;
using Vision.Editor;
using Vision.Manager;
using Vision.Module;
using VisionEditor;
using Xunit;
using Cur = CustomCursorHelper.CursorType;

/// <summary>
/// Selection and the transform tools with their cursor, in a scene that holds
/// what the editor scene would, with the editor run each frame as the launcher runs it. Canvas
/// units are a hundredth of the world's; an item's size is a thousandth of its canvas units.
/// </summary>
public class EditorToolTests
{
    readonly PrefabAndPropertiesPanelController panels;
    readonly VisionCursor cursor;
    readonly MonoVisionCanvas canvas;
    readonly MonoVisionImage image, image2;

    public EditorToolTests()
    {
        EngineLoop.Reset();
        new GameObject("2d root") { tag = "2d" };
        new GameObject("camera") { tag = "MainCamera" }.AddComponent<Camera>().transform.position = new Vector3(0, 0, -20);
        new GameObject("picker").AddComponent<ColorPicker>().gameObject.SetActive(false);
        new GameObject("band").AddComponent<SelectionRectangle>();
        panels = new GameObject("panels").AddComponent<PrefabAndPropertiesPanelController>();
        panels.prefabPanels = new GameObject();
        panels.propertiesPanels = new GameObject();
        panels.imagePanel = new GameObject();
        panels.textPanel = new GameObject();
        panels.shapePanel = new GameObject();
        panels.textsPanel = new GameObject();
        panels.mixedPanel = new GameObject();
        VisionEditorUtility.Initialize();
        new GameObject("launcher").AddComponent<EditState>();
        cursor = new GameObject("cursor").AddComponent<VisionCursor>();
        // A 1600 by 900 canvas at scale 0.01 spans world x -8..8 and y -4.5..4.5, so a point like
        // (12, 0) is off the page.
        canvas = UnityEngine.Object.Instantiate(VisionResourceUtility.Prefab_Canvas, VisionApp.Editor.Data.D2Root);
        canvas.SetVisionCanvas(new VisionCanvas());
        canvas.Rect.sizeDelta = new Vector2(1600, 900);
        canvas.transform.localScale = new Vector3(0.01f, 0.01f, 1);
        // Image covers world x 0..4 and y 0..2, centred at (2, 1). Image2 at (-300, -200) with
        // size 0.2 covers x -4..-2 and y -3..-1.
        image = Place(UnityEngine.Object.Instantiate(VisionResourceUtility.Prefab_Image), 200, 100);
        image.SetVisionImage(new VisionImage { ImageCRC = "a", SizeDelta = new Vector2(0.4f, 0.2f) }, false);
        image2 = Place(UnityEngine.Object.Instantiate(VisionResourceUtility.Prefab_Image), -300, -200);
        image2.SetVisionImage(new VisionImage { ImageCRC = "b", SizeDelta = new Vector2(0.2f, 0.2f) }, false);
    }

    /// <summary>
    /// What ApplicationLauncherV2.Update does in the edit state.
    /// </summary>
    class EditState : MonoBehaviour
    {
        void Update()
        {
            VisionEditorUtility.Run();
        }
    }

    /// <summary>
    /// At scale 1000 a size of 0.4 is 400 canvas units and 4 world units, and a canvas position of
    /// 200 is 2 world units.
    /// </summary>
    T Place<T>(T item, float x, float y) where T : MonoVisionItem
    {
        item.transform.SetParent(canvas.transform);
        item.transform.localScale = new Vector3(1000, 1000, 1);
        item.Rect.anchoredPosition = new Vector2(x, y);
        return item;
    }

    /// <summary>
    /// The point is projected through the camera at z -20, then the pointer and button are set and
    /// one frame runs.
    /// </summary>
    static void Frame(float x, float y, bool held, int button = 0)
    {
        Vector3 screen = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0));
        EngineLoop.SetMousePosition(new Vector3(screen.x, screen.y, 0));
        EngineLoop.SetMouseButton(button, held);
        EngineLoop.RunFrame();
    }

    /// <summary>
    /// Release, press, hold at the target and release each take their own frame, so the tools see a
    /// distinct press and release.
    /// </summary>
    static void Drag(float x, float y, float toX, float toY, int button = 0)
    {
        Frame(x, y, false, button);
        Frame(x, y, true, button);
        Frame(toX, toY, true, button);
        Frame(toX, toY, false, button);
    }

    static void Click(float x, float y) => Drag(x, y, x, y);

    static void Holding(KeyCode key, Action action)
    {
        EngineLoop.SetKey(key, true);
        action();
        EngineLoop.SetKey(key, false);
    }

    static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True((expected - actual).magnitude < 1e-3f, actual.x + ", " + actual.y + ", " + actual.z);
    }

    [Fact]
    public void ClicksShiftClicksAndTheBandSelectAndThePanelsFollow()
    {
        var data = VisionApp.Editor.Data;
        int records = VisionApp.History.Records.Count;
        // With the page selected, a click on the image lying on it selects the image and records nothing.
        Click(-6, 3);
        Assert.Same(canvas, data.CurrentSelect);
        Click(2, 1);
        Assert.Equal(new MonoVisionItem[] { image }, data.SelectedItems);
        Assert.Equal(records, VisionApp.History.Records.Count);
        Assert.Same(canvas, data.CurrentSelectedCanvas);
        Assert.True(panels.imagePanel.activeSelf && panels.propertiesPanels.activeSelf);
        Holding(KeyCode.LeftShift, () =>
        {
            Click(-3, -2);
            Assert.Equal(new MonoVisionItem[] { image, image2 }, data.SelectedItems);
            Assert.True(panels.mixedPanel.activeSelf && !panels.imagePanel.activeSelf);
            Click(-6, 3);
            Click(2, 1);
        });
        // After the shift-clicks on the page and on image, only image2 stays selected.
        Assert.Equal(new MonoVisionItem[] { image2 }, data.SelectedItems);
        Click(12, 0);
        Assert.Empty(data.SelectedItems);
        Assert.True(panels.prefabPanels.activeSelf && !panels.propertiesPanels.activeSelf);
        // A right-button band from (-5, -4) to (5, 3) encloses both images.
        Drag(-5, -4, 5, 3, 1);
        Assert.Equal(new MonoVisionItem[] { image, image2 }, data.SelectedItems);
    }

    [Fact]
    public void TheGroupBoxBoundsARotatedSelection()
    {
        // Turned about its centre, image covers x 1..3 and y -1..3. Together with image2 the
        // bounds are x -4..3 and y -3..3, so the centre is (-0.5, 0), which is -50 canvas units,
        // and the size is 7 by 6 world units, or 0.7 by 0.6.
        image.transform.localEulerAngles = new Vector3(0, 0, 90);
        Click(2, 1);
        Holding(KeyCode.LeftShift, () => Click(-3, -2));
        RectTransform box = VisionApp.Editor.Data.MultipleSelectFakeRectangle;
        Near(new Vector2(-50, 0), box.anchoredPosition);
        Near(new Vector2(0.7f, 0.6f), box.sizeDelta);
    }

    [Fact]
    public void MovingTurningAndResizingOneItemEachMakeOneRecord()
    {
        var records = VisionApp.History.Records;
        int count = records.Count;
        Click(2, 1);
        // The move is (1, 1) world units, which is 100 canvas units each way.
        Drag(2, 1, 3, 2);
        Near(new Vector2(300, 200), image.Rect.anchoredPosition);
        VisionHistory.Change move = records.Last().Single();
        Near(new Vector3(200, 100, 0), ((VisionHistory.Pose)move.Before).Position);
        Near(new Vector3(300, 200, 0), ((VisionHistory.Pose)move.After).Position);
        // From the ring just right of the item to straight above its centre.
        Drag(5.3f, 2, 3, 4.3f);
        // The moved item covers x 1..5 and y 1..3 around (3, 2), so this drag sweeps a quarter
        // turn about that centre.
        Assert.Equal(90, image.transform.localEulerAngles.z, 2);
        Assert.Equal(90, ((VisionHistory.Pose)records.Last().Single().After).EulerAngles.z, 2);
        // The item's right edge now points up; dragging it twice as far from the centre.
        Drag(3, 4, 3, 6);
        // The edge goes from 2 to 4 units out and the width from 0.4 to 0.8, so the opposite edge
        // moves out by as much.
        Near(new Vector2(0.8f, 0.2f), image.Rect.sizeDelta);
        // Only the size change has a Member set.
        Near(new Vector2(0.8f, 0.2f), (Vector2)records.Last().Single(c => c.Member != null).After);
        Assert.Equal(count + 3, records.Count);
    }

    [Fact]
    public void AMultipleSelectionMovesResizesAndTurnsThroughItsGroupBox()
    {
        var records = VisionApp.History.Records;
        int count = records.Count;
        Click(2, 1);
        Holding(KeyCode.LeftShift, () => Click(-3, -2));
        Drag(2, 1, 3, 1.5f);
        // Both items move by (1, 0.5) world units, which is (100, 50) on the canvas.
        Near(new Vector2(300, 150), image.Rect.anchoredPosition);
        Near(new Vector2(-200, -150), image2.Rect.anchoredPosition);
        // The box, centred at (1, 0), is pulled by its top right corner to twice its size.
        Drag(5, 2.5f, 9, 5);
        // The box spans x -3..5 and y -2.5..2.5. Its corner goes from (4, 2.5) to (8, 5) relative
        // to (1, 0), so everything scales by 2 about that point: image's centre moves from (3,
        // 1.5) to (5, 3), and image2's size doubles.
        Near(new Vector2(500, 300), image.Rect.anchoredPosition);
        Near(new Vector2(0.4f, 0.4f), image2.Rect.sizeDelta);
        Assert.Same(canvas.transform, image.transform.parent);
        // This is a quarter turn about (1, 0), which carries image's centre from (5, 3) to (-2,
        // 4).
        Drag(9.3f, 0, 1, 8.3f);
        Near(new Vector3(-2, 4, 0), image.transform.position);
        Assert.Equal(90, image2.transform.localEulerAngles.z, 2);
        Assert.Equal(count + 3, records.Count);
        // The resize holds the box and each item's transform and size.
        Assert.Equal(5, records[count + 1].Count);
        Assert.All(records.Skip(count), record => Assert.All(record, change => Assert.NotNull(change.After)));
    }

    [Fact]
    public void ALockedCanvasABlockerAltAndCtrlLeaveThingsInPlace()
    {
        int count = VisionApp.History.Records.Count;
        canvas.GetCanvasItem().Locked = true;
        Click(-6, 3);
        Drag(-6, 3, -5, 3);
        Near(Vector3.zero, canvas.transform.position);
        Assert.Equal(Cur.Normal, cursor.GetCursor());
        Click(2, 1);
        // Alt, Ctrl and a locker reporting true each keep the drag from moving the image or adding
        // a record.
        Holding(KeyCode.LeftAlt, () => Drag(2, 1, 3, 2));
        Holding(KeyCode.LeftControl, () => Drag(2, 1, 3, 2));
        bool dialogOpen = true;
        VisionApp.Register2DLockers(() => dialogOpen);
        Drag(2, 1, 3, 2);
        // Cleared after the drag so the registered locker reports no block afterwards.
        dialogOpen = false;
        Near(new Vector2(200, 100), image.Rect.anchoredPosition);
        Assert.Equal(count, VisionApp.History.Records.Count);
    }

    [Theory]
    [InlineData(2f, 1f, Cur.Move)]
    [InlineData(2f, 2f, Cur.Zoom_Vertical)]
    [InlineData(2f, 0f, Cur.Zoom_Vertical)]
    [InlineData(0f, 1f, Cur.Zoom_Horizontal)]
    [InlineData(4f, 1f, Cur.Zoom_Horizontal)]
    [InlineData(0f, 2f, Cur.Zoom_TopLeft)]
    [InlineData(4f, 2f, Cur.Zoom_TopRight)]
    [InlineData(0f, 0f, Cur.Zoom_TopRight)]
    [InlineData(4f, 0f, Cur.Zoom_TopLeft)]
    [InlineData(4.3f, 1f, Cur.Rotate)]
    [InlineData(12f, 0f, Cur.Normal)]
    [InlineData(18f, 0f, Cur.Normal)]
    public void TheCursorShowsTheHandleUnderThePointer(float x, float y, Cur expected)
    {
        // Selecting image shows its handles. The centre gives Move, edge midpoints give the axis
        // resizes and corners give the diagonals, with opposite corners sharing one. Just past the
        // right edge is the rotate ring, and off the page is Normal.
        Click(2, 1);
        Frame(x, y, false);
        Assert.Equal(expected, cursor.GetCursor());
    }

    [Fact]
    public void TheCursorShowsTextEditingAndCameraActions()
    {
        if (!FontManager.InitFinished)
            FontManager.Initialize();
        var textPanel = new GameObject("text panel").AddComponent<TextPropertiesPanel>();
        textPanel.textInputField = textPanel.gameObject.AddComponent<UnityEngine.UI.InputField>();
        textPanel.gameObject.SetActive(false);
        // At canvas (-500, 300) the text sits at world (-5, 3), inside the band dragged next.
        var text = Place(UnityEngine.Object.Instantiate(VisionResourceUtility.Prefab_Text), -500, 300);
        text.SetVisionText(new VisionText { PlainText = "one", TagText = "one", InputWidth = 0.2f, Font = new VisionFontInfo { FontSize = 0.1f } });
        // Band-selected, the text shows the hand; a click selects it for typing, again after it
        // was deselected.
        Drag(-7, 5, -3, 1, 1);
        Frame(-5, 3, false);
        Assert.Equal(Cur.Hand_Point, cursor.GetCursor());
        Vector3 at = text.transform.position;
        Click(at.x, at.y);
        Click(12, 0);
        Assert.False(text.IsFieldEditing);
        Click(at.x, at.y);
        Frame(at.x, at.y, false);
        Assert.True(text.IsFieldEditing);
        Assert.Equal(Cur.TextInput, cursor.GetCursor());
        // Alt with the button down shows the view cursor, and a wheel step then gives the busy
        // cursor and state.
        Holding(KeyCode.LeftAlt, () => Frame(at.x, at.y, true));
        Assert.Equal(Cur.View_Eyes, cursor.GetCursor());
        EngineLoop.SetMouseWheel(1);
        Frame(at.x, at.y, false);
        Assert.Equal(Cur.Wait, cursor.GetCursor());
        Assert.Equal(CursorState.Busy, cursor.GetState());
    }
}

/*
 * Drives the editor's palette panels through the engine loop. The constructor resets the engine,
 * clears shared assets and presets, and creates the 2d root, a camera 20 units back and a canvas
 * scaled to 0.01 that becomes the selected canvas. It also collects every error or exception log
 * into errors. Each test builds a panel inactive, wires its prefab and child references by hand or
 * by reflection, then activates it and runs a frame so its setup sees them. Drags press on the
 * side area and release over the canvas, Made lists what landed under the canvas, and downloads
 * are awaited with FrameRunner.Until on items or errors.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Vision.Manager;
using Vision.Module;
using Xunit;
using Color = UnityEngine.Color;
using Object = UnityEngine.Object;

/// <summary>
/// The palettes: shapes, text presets, images and skyboxes, dragged with the
/// engine's input onto the selected canvas, which stands at the world's origin in front of the
/// camera, so the middle of the screen is its centre. The side area is right of x 1660.
/// </summary>
[Collection("web")]
public class PaletteTests
{
    /// <summary>
    /// Screen point in the side area where lists are placed so a press there lands on their rows. y
    /// 540 is the height of the screen's middle.
    /// </summary>
    static readonly Vector3 Side = new Vector3(1790, 540, 0);
    readonly MonoVisionCanvas canvas;
    /// <summary>
    /// Messages of Error and Exception logs, filled by the handler added in the constructor. Tests
    /// wait on it or assert it stays empty.
    /// </summary>
    readonly List<string> errors = new List<string>();

    public PaletteTests()
    {
        EngineLoop.Reset();
        // With no scripted answer, a file dialog gets none unless a test sets one.
        HinxCor.Win32.FileDialog.TestAnswer = null;
        VisionApp.assets.Clear();
        VisionApp.assets.TextPresets.Clear();
        new GameObject("2d root") { tag = "2d" };
        // The camera stands 20 units back on z, facing the canvas at the origin.
        new GameObject("camera") { tag = "MainCamera" }.AddComponent<Camera>().transform.position = new Vector3(0, 0, -20);
        Vision.Editor.VisionEditorUtility.Initialize();
        canvas = Object.Instantiate(VisionResourceUtility.Prefab_Canvas, VisionApp.Editor.Data.D2Root);
        // GroupIndex 3 is the value dropped shapes are later expected to carry.
        canvas.SetVisionCanvas(new VisionCanvas { GroupIndex = 3 });
        canvas.transform.localScale = new Vector3(0.01f, 0.01f, 1);
        VisionApp.Editor.Data.CurrentSelectedCanvas = canvas;
        // Only errors and exceptions are kept, so warnings and info logs never fail the emptiness
        // checks.
        Application.logMessageReceived += (message, stack, type) => { if (type == LogType.Error || type == LogType.Exception) errors.Add(message); };
    }

    static void Set(object target, string field, object value)
    {
        // Writes a field by name whatever its access. A misspelled name makes GetField return null
        // and SetValue throw NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    static T Child<T>(Component parent, string name = null) where T : Component
    {
        // The GameObject is named after the type unless a name is given. It is parented only when
        // parent is a live object, since Unity's bool test is false for null or destroyed
        // components.
        var go = new GameObject(name ?? typeof(T).Name);
        go.transform.SetParent(parent ? parent.transform : null);
        return go.AddComponent<T>();
    }

    static T Inactive<T>() where T : Component
    {
        // Deactivating before AddComponent holds back Awake and OnEnable until the test has wired
        // the fields and calls SetActive(true).
        var go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        return go.AddComponent<T>();
    }

    static void Frame(Vector3 mouse, bool held)
    {
        // Each call is one frame of input: mouse position and button 0 are set, then the frame
        // runs.
        EngineLoop.SetMousePosition(mouse);
        EngineLoop.SetMouseButton(0, held);
        EngineLoop.RunFrame();
    }

    /// <summary>
    /// Presses at from, moves to the point and releases there.
    /// </summary>
    static void Drag(Vector3 from, Vector3 to, Action pressed = null)
    {
        // A frame with the button up at from comes first, so the next frame is a fresh press. The
        // pressed action runs after the press frame and before the move.
        Frame(from, false);
        Frame(from, true);
        pressed?.Invoke();
        Frame(to, true);
        Frame(to, false);
    }


    /// <summary>
    /// Only items under the selected canvas are returned.
    /// </summary>
    T[] Made<T>() where T : MonoVisionItem => canvas.GetComponentsInChildren<T>();

    static string Png(int width, int height)
    {
        // The file name carries only the width, so two calls with the same width write the same
        // file.
        string path = Path.Combine(Path.GetTempPath(), "palette" + width + ".png");
        using (var bitmap = new Bitmap(width, height))
        {
            bitmap.Save(path, System.Drawing.Imaging.ImageFormat.Png);
        }
        return path;
    }

    [Fact]
    public void ShapePaletteShowsTheGroupsAndADroppedShapeIsTenTimesLarger()
    {
        var panel = Inactive<SVGShapePanel>();
        panel.prefab = Child<SVGShapeGroup>(panel);
        panel.prefab.gameObject.AddComponent<RectTransform>();
        panel.prefab.titleText = Child<Text>(panel.prefab);
        panel.prefab.Prefab = Child<SVGShapeItem>(panel.prefab);
        // image is set by reflection, so this RawImage is the one whose size the test reads later.
        Set(panel.prefab.Prefab, "image", panel.prefab.Prefab.gameObject.AddComponent<RawImage>());
        panel.gameObject.SetActive(true);
        // One frame after activation the panel has built its groups from the nested prefabs.
        EngineLoop.RunFrame();

        var groups = panel.GetComponentsInChildren<SVGShapeGroup>();
        // One group per key of ShapeEnum.GetShapes, in key order, each 264 by 120. The second
        // group holds the items listed under the 箭头 key.
        Assert.Equal(ShapeEnum.GetShapes().Keys, groups.Select(g => g.titleText.text));
        Assert.All(groups, g => Assert.Equal(new Vector2(264, 120), ((RectTransform)g.transform).sizeDelta));
        var items = groups[1].GetComponentsInChildren<SVGShapeItem>();
        Assert.Equal(ShapeEnum.GetShapes()["箭头"], items.Select(i => i.name));
        Assert.Equal(new Vector2(24, 16), items[4].GetComponent<RawImage>().rectTransform.sizeDelta);

        int records = VisionApp.History.Records.Count;
        // The press is routed to the first item by calling its OnPointerDown after the press
        // frame. The release at the screen middle drops onto the canvas centre.
        Drag(Side, new Vector3(960, 540, 0), () => items[0].OnPointerDown(null));
        var shape = Assert.Single(Made<MonoVisionSVG>());
        Assert.Equal("SvgShape_ArrowRight", shape.Shape.svgModule.Type);
        // The shape is 240 by 240, ten times the 24-pixel thumbnail width, and the last assertion
        // checks the thumbnail kept its size.
        Assert.Equal(new Vector2(240, 240), shape.GetSize());
        Assert.Equal(3, shape.Shape.GroupIndex);
        // The drop adds exactly one history record.
        Assert.Equal(records + 1, VisionApp.History.Records.Count);
        Assert.Equal(24, items[0].GetComponent<RawImage>().rectTransform.sizeDelta.x);
    }

    [Fact]
    public void TextPresetsShowTheirFontsSampleAndOnlyADropOnTheEditorMakesAText()
    {
        // Registered as not Chinese-capable, so its preset is expected to show the Latin sample
        // text.
        FontManager.RegisterFont(new VisionFont("T_Latin", false, Resources.Load<UnityEngine.Font>("Fonts/T_Latin")));
        foreach (string font in new[] { FontManager.DefaultFontName, "T_Latin" })
        {
            VisionApp.assets.TextPresets.Add(new VisionTextPreset { Font = new VisionFontInfo { FontName = font, FontSize = 0.2f }, Style = new VisionTextStyle() });
        }
        Inactive<TextPrefabsPanel>().gameObject.SetActive(true);
        var list = Inactive<TextPrefabList>();
        ((RectTransform)list.transform).sizeDelta = new Vector2(260, 200);
        list.transform.position = Side;
        var prefab = Child<TextPrefab>(list);
        prefab.outline = Child<UnityEngine.UI.Image>(prefab);
        prefab.text = Child<TMPro.TextMeshProUGUI>(prefab);
        Set(list, "Prefab", prefab);
        list.gameObject.SetActive(true);
        EngineLoop.RunFrame();

        var shown = list.GetComponentsInChildren<TextPrefab>();
        Assert.Equal(new[] { "示例字体", "Sample Text" }, shown.Select(p => p.text.text));
        // Rows are named by display name, so the default font shows its display name and T_Latin
        // shows itself.
        Assert.Equal(new[] { FontManager.GetDisplayName(FontManager.DefaultFontName), "T_Latin" }, shown.Select(p => p.name));

        Vector3 second = Side + new Vector3(0, -50, 0);
        // A release still over the side area, 200 pixels above, makes no text. Only the release at
        // the screen middle does.
        Drag(second, Side + new Vector3(0, 200, 0));
        Assert.Empty(Made<MonoVisionText>());
        Drag(second, new Vector3(960, 540, 0));
        var text = Assert.Single(Made<MonoVisionText>());
        Assert.Equal("T_Latin", text.Text.Font.FontName);
        // The text holds its own font info object, not the preset's.
        Assert.NotSame(VisionApp.assets.TextPresets[1].Font, text.Text.Font);
    }

    LocalImageCollectionsPanel ImagePanel()
    {
        // Builds the local image panel inactive with its buttons, address field, list, item prefab
        // and container wired, and the list moved to Side. It then activates the panel for one
        // frame.
        var panel = Inactive<LocalImageCollectionsPanel>();
        panel.LocalData = Child<Button>(panel);
        panel.RemoteData = Child<Button>(panel);
        panel.Upload = Child<Button>(panel);
        panel.Download = Child<Button>(panel);
        panel.AddressInputField = Child<InputField>(panel);
        panel.LocalList = Child<ImageCollectionList>(panel);
        panel.LocalList.transform.position = Side;
        var prefab = Child<ImageDragablePreviewItem>(panel.LocalList);
        prefab.Image = prefab.gameObject.AddComponent<RawImage>();
        Set(prefab, "controller", panel.LocalList);
        Set(panel.LocalList, "Prefab", prefab);
        var container = Child<ImageItemsContainer>(panel);
        Set(container, "List", panel.LocalList);
        Set(panel, "ImagesContainer", container);
        panel.gameObject.SetActive(true);
        EngineLoop.RunFrame();
        return panel;
    }

    [Fact]
    public void ImageListShowsThumbnailsAndADroppedImageIsMade()
    {
        var asset = VisionManager.Assets.Image.ImageAsset.FromFile(Png(20, 10));
        VisionApp.assets.AddImage(asset);
        var panel = ImagePanel();
        // The image was added before the panel existed, and Disable then Enable is expected to
        // leave one row showing the asset's own texture.
        panel.Disable();
        panel.Enable();
        var item = Assert.Single(panel.LocalList.GetComponentsInChildren<ImageDragablePreviewItem>());
        Assert.Same(asset.Get(), item.Image.texture);

        Vector3 row = Side + new Vector3(0, 50, 0);
        // The row sits 50 pixels above Side. A drop 20 pixels right of centre must place the image
        // right of the canvas origin with y near zero.
        Drag(row, new Vector3(960 + 20, 540, 0));
        var image = Assert.Single(Made<MonoVisionImage>());
        // The image refers to its asset by CRC.
        Assert.Equal(asset.CRC, image.Image.ImageCRC);
        Assert.True(image.transform.localPosition.x > 0 && Mathf.Abs(image.transform.localPosition.y) < 1e-3f);
    }

    [Fact]
    public void AnAddressOrAFileAddsAnImageAtTheCanvasCentreAndBadOnesAreLogged()
    {
        var panel = ImagePanel();
        foreach (string bad in new[] { "missing.png", "note.txt" })
        {
            panel.AddressInputField.text = "http://img.example/files/" + bad;
            panel.Download.onClick.Invoke();
            // Each bad address is awaited until an error naming its file is logged, one at a time.
            // At least one of those errors must start with HTTP ERROR.
            FrameRunner.Until(() => errors.Any(e => e.Contains(bad)));
        }
        Assert.Contains(errors, e => e.StartsWith("HTTP ERROR"));
        panel.AddressInputField.text = "http://img.example/files/photo.png";
        panel.Download.onClick.Invoke();
        FrameRunner.Until(() => Made<MonoVisionImage>().Length == 1);
        var image = Made<MonoVisionImage>()[0];
        // A good address makes one image at the canvas origin, and its asset's texture is 8 pixels
        // wide.
        Assert.Equal(Vector3.zero, image.transform.localPosition);
        Assert.Equal(8, VisionApp.assets.GetImage(image.Image.ImageCRC).Get().width);

        string file = Png(30, 10);
        // The file dialog is scripted to return the 30 by 10 PNG and cleared right after. The
        // upload is synchronous: the second image exists as soon as Invoke returns, 0.03 by 0.01,
        // at the origin.
        HinxCor.Win32.FileDialog.TestAnswer = (filter, save) => file;
        panel.Upload.onClick.Invoke();
        HinxCor.Win32.FileDialog.TestAnswer = null;
        Assert.Equal(new Vector2(0.03f, 0.01f), Made<MonoVisionImage>()[1].Image.SizeDelta);
        Assert.Equal(Vector3.zero, Made<MonoVisionImage>()[1].transform.localPosition);
    }

    [Fact]
    public void CategoriesAndPagesFillTheSkyboxListReusingItsRows()
    {
        var panel = Inactive<SkyboxPreviewPanel>();
        var prefab = Child<SkyboxInfoItem>(panel);
        prefab.Title = Child<Text>(prefab);
        prefab.Thumbnail = Child<RawImage>(prefab);
        var filter = Child<Vision2DGraphicAssetFilter>(panel);
        filter.CategoryPrefab = Child<Button>(filter);
        Child<Text>(filter.CategoryPrefab);
        filter.PreviousPage = Child<Button>(filter);
        filter.NextPage = Child<Button>(filter);
        filter.PageText = Child<Text>(filter);
        // With two rows per page, the expected list spans two pages: two rows, then one.
        filter.PageSize = 2;
        Set(panel, "prefab", prefab);
        Set(panel, "filter", filter);
        panel.gameObject.SetActive(true);
        Func<string[]> titles = () => panel.GetComponentsInChildren<SkyboxInfoItem>().Select(i => i.Title.text).ToArray();

        // Rows arrive over frames after activation, so the test waits for the first page's two.
        FrameRunner.Until(() => titles().Length == 2);
        Assert.Equal(new[] { "晴空", "黄昏" }, titles());
        var rows = panel.GetComponentsInChildren<SkyboxInfoItem>();
        filter.NextPage.onClick.Invoke();
        FrameRunner.Until(() => titles().Length == 1);
        Assert.Equal("星夜", titles()[0]);
        Assert.Equal("2/2", filter.PageText.text);
        // The single row of page 2 is one of the rows made for page 1, reused rather than created
        // anew.
        Assert.Contains(panel.GetComponentInChildren<SkyboxInfoItem>(), rows);
        // Thumbnails come after titles, and the wait ends when the remaining row has a texture.
        FrameRunner.Until(() => panel.GetComponentInChildren<SkyboxInfoItem>().Thumbnail.texture);

        filter.OnDestinateChanged.Invoke("http://www.skyboxes.example/client/resource/vision-skybox?catid=9&page=1&pagesize=2");
        // A destination with catid 9 must log an error naming it and leave the current rows as
        // they were.
        FrameRunner.Until(() => errors.Any(e => e.Contains("catid=9")));
        Assert.Equal(new[] { "星夜" }, titles());
        // Category buttons are named after their categories, and clicking 城市 replaces the rows
        // with that category's.
        filter.GetComponentsInChildren<Button>().First(b => b.name == "城市").onClick.Invoke();
        FrameRunner.Until(() => titles().SequenceEqual(new[] { "街道" }));
    }

    [Fact]
    public void ClearSkyboxTakesTheSkyOffTheSceneAndTheProject()
    {
        var sky = new GameObject("sky").AddComponent<Skybox>();
        sky.material = new Material(Shader.Find("Skybox/6 Sided"));
        ProjectManagerUtility.Current = new VisionProject { SkyBox = new SkyboxInfo() };
        int records = VisionApp.History.Records.Count;
        // ClearSkybox empties the scene Skybox's material and the project's SkyBox, and records
        // one history step.
        Inactive<SkyboxPreviewPanel>().ClearSkybox();
        Assert.Null(sky.material);
        Assert.Null(ProjectManagerUtility.Current.SkyBox);
        Assert.Equal(records + 1, VisionApp.History.Records.Count);

        // The old list, whose Awake skips the base's, runs without throwing.
        var old = Inactive<SkyboxInfoListManager>();
        // Only prefab is wired, and three frames must pass without an error log.
        Set(old, "prefab", Child<SkyboxInfoItem>(old));
        old.gameObject.SetActive(true);
        EngineLoop.RunFrames(3);
        Assert.Empty(errors);
    }
}

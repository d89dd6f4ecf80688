/*
 * Drives the editor's property panels (image, text, multiple text, mixed selection and SVG shape)
 * and the Property_Float row, and checks what each control writes into the selected items. The
 * constructor resets the engine, initialises the editor and selects one image. Select replaces the
 * editor's selection, which the panels read when they are enabled, so a test selects first and
 * then builds or re-enables the panel. Panel builds a panel on an inactive object, gives each of
 * its component fields a new component, runs the optional setup, then activates it and runs one
 * frame. Toggles and TextPanel add the named toggles and the label that the text panels look up,
 * and Field reaches private fields by reflection.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Vision.Manager;
using Vision.Module;
using Xunit;

/// <summary>
/// The properties panels and the float row of the property sheet. Each panel
/// is built as its scene holds it, and the selection is made through the editor data.
/// </summary>
public class PropertiesPanelTests
{
    /// <summary>
    /// Base64 image data written to a temp file and chosen as the replacement image.
    /// </summary>
    const string Png1x1 = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4z8AAAAMBAQDJ/pLvAAAAAElFTkSuQmCC";

    readonly MonoVisionImage image;

    public PropertiesPanelTests()
    {
        EngineLoop.Reset();
        HinxCor.Win32.FileDialog.TestAnswer = null;
        new GameObject("2d root") { tag = "2d" };
        Vision.Editor.VisionEditorUtility.Initialize();
        image = UnityEngine.Object.Instantiate(VisionResourceUtility.Prefab_Image);
        // A SizeDelta of 0.3 by 0.4 shows in the panel as 300 by 400; red is the colour that later
        // tests expect untouched panels to leave alone.
        image.SetVisionImage(new VisionImage { ImageCRC = "a", SizeDelta = new Vector2(0.3f, 0.4f), Color = Color.red }, false);
        Select(image);
    }

    static void Select(params MonoVisionItem[] items)
    {
        // Clearing first makes the selection exactly the items given; the panels act on this list.
        VisionApp.Editor.Data.SelectedItems.Clear();
        VisionApp.Editor.Data.SelectedItems.AddRange(items);
    }

    /// <summary>
    /// The panel's object, inactive while its fields are filled: every field of a widget type
    /// gets its own widget, as the scene's panel has them.
    /// </summary>
    static T Panel<T>(Action<T> setup = null) where T : MonoBehaviour
    {
        var go = new GameObject(typeof(T).Name);
        // The object stays inactive so Unity holds back the panel's Awake and OnEnable until every
        // field has been filled.
        go.SetActive(false);
        T panel = go.AddComponent<T>();
        // DeclaredOnly limits the fields to those declared on T; fields of base classes stay
        // unset.
        foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        {
            // MonoVisionItem fields hold selected items, not widgets, so they are skipped.
            if (typeof(Component).IsAssignableFrom(f.FieldType) && !typeof(MonoVisionItem).IsAssignableFrom(f.FieldType))
            {
                // Each widget gets its own GameObject named after the field, separate from the
                // panel's object.
                f.SetValue(panel, new GameObject(f.Name).AddComponent(f.FieldType));
            }
        }
        setup?.Invoke(panel);
        go.SetActive(true);
        // One frame lets the panel's Start and first Update run after activation.
        EngineLoop.RunFrame();
        return panel;
    }

    static MonoVisionText Text(float fontSize)
    {
        var text = UnityEngine.Object.Instantiate(VisionResourceUtility.Prefab_Text);
        text.SetVisionText(new VisionText { PlainText = "t", TagText = "t", InputWidth = 1, Font = { FontSize = fontSize } });
        text.txtComponent.font = Resources.Load<TMPro.TMP_FontAsset>("Fonts/Panel");
        return text;
    }

    /// <summary>
    /// Toggles named as in the scene, under the group.
    /// </summary>
    static void Toggles(CustomToggleGroup group, params string[] names)
    {
        foreach (string name in names)
        {
            // Children keep the order of names, which is the order the tests index: [0] is the
            // first name and [2] the third.
            new GameObject(name).AddComponent<Toggle>().transform.SetParent(group.transform);
        }
    }

    /// <summary>
    /// The text panel for the text, with its toggles and the shadow switch's label as the scene
    /// has them.
    /// </summary>
    static TextPropertiesPanel TextPanel(MonoVisionText text, params string[] moreStyles)
    {
        Select(text);
        return Panel<TextPropertiesPanel>(p =>
        {
            // The panel maps alignments and styles to toggles by these names.
            Toggles(Field<CustomToggleGroup>(p, "m_AlignStyle"), "alignLeft", "alignCenter", "alignRight");
            Toggles(Field<CustomToggleGroup>(p, "m_FontStyle"), "bold", "underline", "italics");
            // Extra names go after the three standard ones, such as "strike" for the case that
            // throws.
            Toggles(Field<CustomToggleGroup>(p, "m_FontStyle"), moreStyles);
            // The shadow switch writes its on or off label into this Text.
            new GameObject("label").AddComponent<Text>().transform.SetParent(Field<UserSwitch>(p, "HasShadowSw").transform);
        });
    }

    static MonoVisionSVG Shape(float width, float height, SvgStrokeLineJoin join)
    {
        var svg = UnityEngine.Object.Instantiate(VisionResourceUtility.Prefab_Shape);
        svg.SetShape(new VisionShape(new SVGModule
        {
            Type = "SvgShape_Star", Width = width, Height = height,
            Style = new StrokeStyle { color = Color.red, fill = new Color(0, 0, 1, 0.5f), LineJoin = join, Opacity = 0.4f, Width = 3 }
        }));
        return svg;
    }

    static TF Field<TF>(object panel, string name)
    {
        // Looks up both public and private instance fields; a wrong name makes GetField return
        // null, and the GetValue call then throws.
        return (TF)panel.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(panel);
    }

    [Fact]
    public void ImagePanel_FillsFromTheImageAndEditsIt()
    {
        var panel = Panel<ImagePropertiesPanel>();
        // The panel shows sizes as sizeDelta × 1000, so 0.3 shows as 300.
        Assert.Equal(300f, panel.SizeX.Value, 3);
        Assert.Equal(400f, panel.SizeY.Value, 3);

        panel.PositionX.SetValue(5, true);
        panel.PositionY.SetValue(-7, true);
        // 500 is written back as 0.5, while x stays 0.3.
        panel.SizeY.SetValue(500, true);
        panel.Alpha.SetValue(0.5f, true);
        Assert.Equal(new Vector2(5, -7), image.Rect.anchoredPosition);
        Assert.Equal(0.3f, image.Rect.sizeDelta.x, 4);
        Assert.Equal(0.5f, image.Rect.sizeDelta.y, 4);
        // The alpha box changes only the colour's alpha, so red stays.
        Assert.Equal(new Color(1, 0, 0, 0.5f), image.RawImage.color);

        panel.EulerAngleZ.SetValue(30, true);
        Assert.Equal(30f, image.Rect.localEulerAngles.z, 3);
        // Resetting the rotation zeroes both the item's angle and the panel's box.
        panel.ResetRotation.onClick.Invoke();
        Assert.Equal(0f, image.Rect.localEulerAngles.z, 3);
        Assert.Equal(0f, panel.EulerAngleZ.Value);

        // A colour set through the swatch replaces the whole image colour, alpha included.
        panel.Color.Color = Color.blue;
        panel.HorizonFlip.onClick.Invoke();
        panel.VerticalFilp.onClick.Invoke();
        Assert.Equal(Color.blue, image.RawImage.color);
        // Each flip negates one axis of the scale.
        Assert.True(image.transform.localScale.x < 0 && image.transform.localScale.y < 0);
    }

    /// <summary>
    /// Native size is the texture's pixels over 1000; scale size keeps the diagonal (0.5) and
    /// takes the texture's aspect.
    /// </summary>
    [Fact]
    public void ImagePanel_NativeAndScaleSize()
    {
        image.RawImage.texture = new Texture2D(100, 200);
        var panel = Panel<ImagePropertiesPanel>();
        // Scale size keeps the diagonal of (0.3, 0.4), which is 0.5, and takes the 1:2 aspect: x =
        // 0.5 / √5 ≈ 0.224 and y ≈ 0.447.
        Field<Button>(panel, "setScaleSize").onClick.Invoke();
        Assert.Equal(0.5f, image.Rect.sizeDelta.magnitude, 4);
        Assert.Equal(2f, image.Rect.sizeDelta.y / image.Rect.sizeDelta.x, 4);
        Field<Button>(panel, "setNativeSize").onClick.Invoke();
        // Native size is 100 × 200 pixels over 1000.
        Assert.Equal(new Vector2(0.1f, 0.2f), image.Rect.sizeDelta);
    }

    [Fact]
    public void ImagePanel_ReplacesTheImageFileKeepingSizeAndColour()
    {
        string path = Path.Combine(Path.GetTempPath(), "panel-test.png");
        File.WriteAllBytes(path, Convert.FromBase64String(Png1x1));
        var panel = Panel<ImagePropertiesPanel>();
        // Width 600 gives sizeDelta.x 0.6 before the file is replaced, so the kept size can be
        // checked.
        panel.SizeX.SetValue(600, true);

        HinxCor.Win32.FileDialog.TestAnswer = (filter, save) => null;
        // A null dialog answer means cancelled, so the CRC stays "a".
        panel.ChoseFileInstead.onClick.Invoke();
        Assert.Equal("a", image.Image.ImageCRC);

        HinxCor.Win32.FileDialog.TestAnswer = (filter, save) => path;
        panel.ChoseFileInstead.onClick.Invoke();
        // The chosen file brings a new CRC and texture, while the size set above and the colour
        // stay as they were.
        Assert.NotEqual("a", image.Image.ImageCRC);
        Assert.Equal(1, image.RawImage.texture.width);
        Assert.Equal(new Vector2(0.6f, 0.4f), image.Rect.sizeDelta);
        Assert.Equal(Color.red, image.RawImage.color);
    }

    [Fact]
    public void ImagePanel_LeavesOtherSelectionsAlone()
    {
        var canvas = UnityEngine.Object.Instantiate(VisionResourceUtility.Prefab_Canvas);
        canvas.Rect.sizeDelta = new Vector2(16, 9);
        // A canvas is not an image, so none of the image controls below may change it.
        Select(canvas);
        var panel = Panel<ImagePropertiesPanel>();
        panel.PositionX.SetValue(5, true);
        panel.SizeX.SetValue(500, true);
        panel.EulerAngleZ.SetValue(30, true);
        panel.HorizonFlip.onClick.Invoke();
        Field<Button>(panel, "setScaleSize").onClick.Invoke();
        Assert.Equal(Vector2.zero, canvas.Rect.anchoredPosition);
        Assert.Equal(new Vector2(16, 9), canvas.Rect.sizeDelta);
        Assert.Equal(Vector3.one, canvas.transform.localScale);
        Assert.Equal(0f, canvas.transform.localEulerAngles.z);
    }

    /// <summary>
    /// The row's box comes from the "_float_drawer" prefab; pushing the same value back raises
    /// nothing.
    /// </summary>
    [Fact]
    public void PropertyFloat_RaisesOnlyRealChanges()
    {
        var raised = new System.Collections.Generic.List<float>();
        // The initial value 2 is shown in the box without raising OnValueChanged.
        var row = new Property_Float { value = 2, OnValueChanged = raised.Add };
        var parent = new GameObject("sheet").AddComponent<RectTransform>();
        row.Create(parent);
        var box = parent.GetComponentInChildren<NumberBox>();
        Assert.Equal(2f, box.Value);
        Assert.Empty(raised);
        box.SetValue(3, true);
        // Setting the same value a second time raises nothing.
        box.SetValue(3, true);
        Assert.Equal(new[] { 3f }, raised);
        Assert.Equal(3f, row.value);
    }

    [Fact]
    public void MixedPanel_ActsOnEverySelectedItem()
    {
        var text = Text(0.02f);
        image.Rect.anchoredPosition = new Vector2(1, 1);
        text.transform.localEulerAngles = new Vector3(0, 0, 30);
        // Rotation and alpha are set before the panel opens, to show that opening it overwrites
        // neither.
        text.txtComponent.color = new Color(0, 0, 0, 0.5f);
        Select(image, text);
        var panel = Panel<MixedPropertiesPanel>();
        // Showing the panel changes no item.
        Assert.Equal(30f, text.transform.localEulerAngles.z, 3);
        Assert.Equal(0.5f, text.txtComponent.color.a);
        // Offsets are added to each item's position: the image goes from (1, 1) to (11, 6), and
        // the text from (0, 0) to (10, 5).
        panel.offsetX.SetValue(10, true);
        panel.offsetY.SetValue(5, true);
        // Width, alpha and angle set the same absolute value on every selected item.
        panel.width.SetValue(2, true);
        panel.Alpha.SetValue(0.5f, true);
        panel.AngleZ.SetValue(45, true);
        Assert.Equal(new Vector2(11, 6), image.Rect.anchoredPosition);
        Assert.Equal(new Vector2(10, 5), text.Rect.anchoredPosition);
        Assert.Equal(2f, image.Rect.sizeDelta.x);
        Assert.Equal(2f, text.Rect.sizeDelta.x);
        // The image's alpha goes to its canvas renderer, while the text's alpha goes into its
        // colour.
        Assert.Equal(0.5f, image.RawImage.canvasRendererAlpha);
        Assert.Equal(0.5f, text.txtComponent.color.a);
        Assert.Equal(45f, text.transform.localEulerAngles.z, 3);
        Assert.Equal(45f, image.transform.localEulerAngles.z, 3);
    }

    [Fact]
    public void MultipleTextPanel_ChangesEveryTextAndSkipsOthers()
    {
        MonoVisionText a = Text(0.02f), b = Text(0.04f);
        // The image in the middle of the selection is skipped by the text panel.
        Select(a, image, b);
        var panel = Panel<MultipleTextPropertiesPanel>(p =>
        {
            Toggles(Field<CustomToggleGroup>(p, "m_AlignStyle"), "alignLeft", "alignCenter", "alignRight");
            Toggles(Field<CustomToggleGroup>(p, "m_FontStyle"), "bold", "underline", "italics");
        });

        // In this panel a step adds 0.001: 0.02 becomes 0.021 and 0.04 becomes 0.041.
        panel.fontSizeBigger.onClick.Invoke();
        panel.FontColor.Color = Color.blue;
        panel.Alpha.SetValue(0.5f, true);
        // Spacing is relative to each text's own size: 0.1 × 0.041 × 1000 = 4.1 for b.
        panel.charSpacing.SetValue(0.1f, true);
        // TopRight maps to the toggle named "alignRight", which gives Right.
        panel.Alignment = TMPro.TextAlignmentOptions.TopRight;
        // Index 2 is the "italics" toggle.
        Field<CustomToggleGroup>(panel, "m_FontStyle").GetComponentsInChildren<Toggle>()[2].isOn = true;
        Assert.Equal(0.021f, a.txtComponent.fontSize, 5);
        Assert.Equal(0.041f, b.txtComponent.fontSize, 5);
        Assert.Equal(new Color(0, 0, 1, 0.5f), b.txtComponent.color);
        Assert.Equal(4.1f, b.txtComponent.characterSpacing, 4);
        Assert.Equal(TMPro.TextAlignmentOptions.Right, a.txtComponent.alignment);
        Assert.Equal(TMPro.FontStyles.Italic, b.txtComponent.fontStyle);
        Assert.Equal(Color.red, image.RawImage.color);
    }

    /// <summary>
    /// With one item selected both multiple-selection panels leave it alone.
    /// </summary>
    [Fact]
    public void MultiplePanels_DoNothingForOneItem()
    {
        var text = Text(0.02f);
        Select(text);
        var texts = Panel<MultipleTextPropertiesPanel>();
        var mixed = Panel<MixedPropertiesPanel>();
        texts.fontSizeBigger.onClick.Invoke();
        mixed.offsetX.SetValue(10, true);
        mixed.AngleZ.SetValue(45, true);
        // With a single item selected, neither multiple-selection panel changes it.
        Assert.Equal(0.02f, text.txtComponent.fontSize, 5);
        Assert.Equal(Vector2.zero, text.Rect.anchoredPosition);
        Assert.Equal(0f, text.transform.localEulerAngles.z);
    }

    /// <summary>
    /// Typing reaches the text at the next frame; a size step multiplies by 1.35; the style
    /// toggle clicked sets the text's style.
    /// </summary>
    [Fact]
    public void TextPanel_WritesTypedTextSizeAndStyle()
    {
        var panel = TextPanel(Text(20f));
        var text = (MonoVisionText)VisionApp.Editor.Data.CurrentSelect;
        Assert.Equal("t", panel.textInputField.text);

        // Typing alone does not change the model; the frame below carries it to the text.
        panel.textInputField.text = "typed";
        Assert.Equal("t", text.Text.PlainText);
        EngineLoop.RunFrame();
        Assert.Equal("typed", text.Text.PlainText);

        panel.fontSizeBigger.onClick.Invoke();
        // One step multiplies the size by 1.35: 20 × 1.35 = 27.
        Assert.Equal(27f, text.txtComponent.fontSize, 3);
        // Index 0 is the "bold" toggle.
        Field<CustomToggleGroup>(panel, "m_FontStyle").GetComponentsInChildren<Toggle>()[0].isOn = true;
        Assert.Equal(TMPro.FontStyles.Bold, text.txtComponent.fontStyle);
    }

    /// <summary>
    /// The font chosen in the list opened under the font button reaches the text as one undo
    /// record, and the list closes.
    /// </summary>
    [Fact]
    public void TextPanel_FontChoiceThroughTheListWithUndo()
    {
        FontManager.RegisterFont(new VisionFont("T_Pick", false, Resources.Load<Font>("Fonts/Pick")));
        // Init builds the font list, which includes a button named after the font just registered.
        VisionFontSelection.Init();
        var text = Text(20f);
        var panel = TextPanel(text);
        int records = VisionApp.History.Records.Count;

        panel.FontSelection.onClick.Invoke();
        Button pick = Array.Find(UnityEngine.Object.FindObjectsOfType<Button>(), b => b.name == "T_Pick");
        // The list opens 15 units below the font button.
        Assert.Equal(panel.FontSelection.transform.position - new Vector3(0, 15, 0), pick.transform.parent.position);
        pick.onClick.Invoke();

        Assert.Equal("T_Pick", text.txtComponent.font.name);
        Assert.Equal("T_Pick", text.Text.Font.FontName);
        Assert.False(pick.gameObject.activeInHierarchy);
        // The choice adds exactly one undo record, and that record holds one change.
        Assert.Equal(records + 1, VisionApp.History.Records.Count);
        var change = VisionApp.History.Records.Last().Single();
        Assert.DoesNotContain("T_Pick", ((TimeLineData_txt)change.Before).TextJson);
        Assert.Contains("T_Pick", ((TimeLineData_txt)change.After).TextJson);
        // The snapshot before the choice brings the text's own font back.
        text.TimeLineData = (TimeLineData_txt)change.Before;
        Assert.NotEqual("T_Pick", text.txtComponent.font.name);
    }

    /// <summary>
    /// The colour takes its alpha from the alpha box; spacing is relative to font size; alignment
    /// and style go by toggle name, and a toggle of another name throws.
    /// </summary>
    [Fact]
    public void TextPanel_ColourAlignmentStyleAndSpacing()
    {
        var text = Text(20f);
        var panel = TextPanel(text, "strike");
        // The alpha is set first, then the colour: the colour's own alpha of 1 gives way to the
        // box's 0.25.
        panel.Alpha.SetValue(0.25f, true);
        panel.FontColor.Color = Color.blue;
        Assert.Equal(new Color(0, 0, 1, 0.25f), text.txtComponent.color);
        panel.Alpha.SetValue(0.5f, true);
        Assert.Equal(new Color(0, 0, 1, 0.5f), text.txtComponent.color);
        // A later alpha change recolours both the text and the panel's swatch.
        Assert.Equal(new Color(0, 0, 1, 0.5f), panel.FontColor.Color);

        panel.charSpacing.SetValue(0.01f, true);
        panel.lineSpacing.SetValue(0.02f, true);
        // Spacing scales with font size: 0.01 × 20 × 1000 = 200, and 0.02 gives 400.
        Assert.Equal(200f, text.txtComponent.characterSpacing, 3);
        Assert.Equal(400f, text.txtComponent.lineSpacing, 3);

        panel.Alignment = TMPro.TextAlignmentOptions.Top;
        panel.FontStyle = TMPro.FontStyles.Underline;
        // Values with no single matching toggle fall back: Top gives Center, and Bold | Italic
        // below gives Normal.
        Assert.Equal(TMPro.TextAlignmentOptions.Center, text.txtComponent.alignment);
        Assert.Equal(TMPro.FontStyles.Underline, text.txtComponent.fontStyle);
        panel.FontStyle = TMPro.FontStyles.Bold | TMPro.FontStyles.Italic;
        Assert.Equal(TMPro.FontStyles.Normal, text.txtComponent.fontStyle);
        // A toggle whose name matches none of the styles the panel knows throws when it is
        // switched on.
        Assert.ThrowsAny<Exception>(() => Field<CustomToggleGroup>(panel, "m_FontStyle").SetOnToggle("strike"));
    }

    /// <summary>
    /// Turning the shadow on first gives it the defaults; off zeroes softness and dilate on the
    /// material but keeps the panel's values, which the next turn on restores.
    /// </summary>
    [Fact]
    public void TextPanel_ShadowSwitchDefaultsAndMaterial()
    {
        var text = Text(20f);
        var panel = TextPanel(text);
        var sw = Field<UserSwitch>(panel, "HasShadowSw");
        Material mat = text.txtComponent.fontMaterial;

        // The first switch-on writes the defaults: softness 0.5, dilate 0 and offset (1, −1).
        sw.IsOn = true;
        Assert.True(text.Text.Style.HasShadow);
        Assert.Equal("开启", sw.GetComponentInChildren<Text>().text);
        Assert.True(Field<CanvasGroup>(panel, "ShadowProperties").interactable);
        Assert.Equal(0.5f, mat.GetFloat("_UnderlaySoftness"));
        Assert.Equal(0f, mat.GetFloat("_UnderlayDilate"));
        Assert.Equal(1f, mat.GetFloat("_UnderlayOffsetX"));
        Assert.Equal(-1f, mat.GetFloat("_UnderlayOffsetY"));

        // A box value of 0.8 gives a dilate of 2 × 0.8 − 1 = 0.6, the same as ColorSize 1.6 − 1.
        Field<NumberBox>(panel, "ShadowDilate").SetValue(0.8f, true);
        Field<NumberBox>(panel, "ShadowAlpha").SetValue(0.3f, true);
        Assert.Equal(0.6f, mat.GetFloat("_UnderlayDilate"), 4);
        Assert.Equal(0.3f, mat.GetColor("_UnderlayColor").a, 4);

        // Off sets softness to 0 and dilate to −1; on again takes 0.6 back from the box that kept
        // it.
        sw.IsOn = false;
        Assert.False(text.Text.Style.HasShadow);
        Assert.Equal(0f, mat.GetFloat("_UnderlaySoftness"));
        Assert.Equal(-1f, mat.GetFloat("_UnderlayDilate"));
        sw.IsOn = true;
        Assert.Equal(0.6f, mat.GetFloat("_UnderlayDilate"), 4);
    }

    /// <summary>
    /// Shown again, the panel fills its shadow controls from the stored style under the lock:
    /// the shadow colour is not written with the alpha box's old value.
    /// </summary>
    [Fact]
    public void TextPanel_FillsItselfWithoutWritingBack()
    {
        var text = Text(20f);
        var panel = TextPanel(text);
        // The material's shadow colour before the refill, checked below to be unchanged.
        Color shadow = text.txtComponent.fontMaterial.GetColor("_UnderlayColor");
        text.Text.Style.ShadowColor = new Color(0, 1, 0, 0.5f);
        text.Text.Style.ColorSize = 1.6f;
        // Disable followed by Enable refills the panel from the selected text's style.
        panel.Disable();
        panel.Enable();
        Assert.Equal(new Color(0, 1, 0, 0.5f), Field<ColorItem>(panel, "ShadowColor").Color);
        Assert.Equal(0.5f, Field<NumberBox>(panel, "ShadowAlpha").Value);
        // A ColorSize of 1.6 shows as 0.8 in the dilate box.
        Assert.Equal(0.8f, Field<NumberBox>(panel, "ShadowDilate").Value, 4);
        Assert.Equal(shadow, text.txtComponent.fontMaterial.GetColor("_UnderlayColor"));

        // Another text selected shows its own alpha and keeps it.
        panel.Alpha.SetValue(0.25f, true);
        var other = Text(20f);
        Select(other);
        panel.Disable();
        panel.Enable();
        Assert.Equal(1f, other.txtComponent.color.a);
        Assert.Equal(1f, panel.Alpha.Value);
    }

    /// <summary>
    /// Filled from the selected shape without writing back (a bevel join stays bevel); the
    /// stroke range is a quarter of the larger side, clamped to 20-150.
    /// </summary>
    [Fact]
    public void ShapePanel_FillsFromTheShapeWithItsStrokeRange()
    {
        // The stroke range is the larger side / 4, clamped to 20–150: 40 / 4 = 10 rises to 20, and
        // 400 / 4 = 100.
        MonoVisionSVG small = Shape(40, 40, SvgStrokeLineJoin.round), wide = Shape(400, 200, SvgStrokeLineJoin.bevel);
        Select(small);
        var panel = Panel<SVGShapePropertiesPanel>();
        // Index 1 stands for a round join.
        Assert.Equal(1, panel.JoinLineType.value);
        panel.StrokeSize.SetValue(500, true);
        // 500 is clamped to the range's top, 20.
        Assert.Equal(20f, small.GetLineWidth());

        Select(wide);
        panel.Disable();
        panel.Enable();
        Assert.Equal(SvgStrokeLineJoin.bevel, wide.GetLineJoinType());
        // The box shows index 0 while the shape keeps bevel, because filling writes nothing back.
        Assert.Equal(0, panel.JoinLineType.value);
        Assert.Equal(Color.red, panel.LineColor.Color);
        Assert.Equal(0.4f, panel.OutlineAlpha.Value);
        Assert.Equal(new Color(0, 0, 1, 0.5f), panel.FillColor.Color);
        Assert.Equal(0.5f, panel.FillAlpha.Value);
        panel.StrokeSize.SetValue(500, true);
        // 500 is clamped to this shape's top, 100.
        Assert.Equal(100f, wide.GetLineWidth());
    }

    /// <summary>
    /// Colour, alpha, width and join edits reach the shape's style; it redraws on mouse release.
    /// </summary>
    [Fact]
    public void ShapePanel_EditsReachTheStyleAndRedrawOnRelease()
    {
        var svg = Shape(400, 200, SvgStrokeLineJoin.bevel);
        Select(svg);
        var panel = Panel<SVGShapePropertiesPanel>();
        panel.OutlineAlpha.SetValue(0.7f, true);
        panel.LineColor.Color = new Color(0, 1, 0);
        panel.FillColor.Color = new Color(1, 1, 0);
        panel.FillAlpha.SetValue(0.2f, true);
        panel.StrokeSize.SetValue(5, true);
        // Index 1 writes round; index 0, below, writes miter.
        panel.JoinLineType.value = 1;
        StrokeStyle style = svg.module.Style;
        Assert.Equal(new Color(0, 1, 0), style.color);
        Assert.Equal(0.7f, style.Opacity);
        Assert.Equal(new Color(1, 1, 0, 0.2f), style.fill);
        Assert.Equal(5f, style.Width);
        Assert.Equal(SvgStrokeLineJoin.round, style.LineJoin);
        panel.JoinLineType.value = 0;
        Assert.Equal(SvgStrokeLineJoin.miter, style.LineJoin);

        // The texture is cleared so that a redraw shows as a new texture.
        svg.RawImage.texture = null;
        EngineLoop.SetMouseButton(0, true);
        EngineLoop.RunFrame();
        // While the button is held, the shape is not redrawn.
        Assert.Null(svg.RawImage.texture);
        EngineLoop.SetMouseButton(0, false);
        EngineLoop.RunFrame();
        // The frame after release redraws it.
        Assert.NotNull(svg.RawImage.texture);
    }
}

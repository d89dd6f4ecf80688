/*
 * One entry in a scrolling list of text presets. SetData loads a preset's style into the TMP text
 * and labels it with sample text. Update runs only while the text presets panel is on: it fades a
 * hover outline, starts a drag preview on press, and builds the preset's text when the pointer is
 * released over the editor area.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TextPrefab : InfinityScrollDragableItem<VisionTextPreset>
{
    public static TextPrefabList controller
    {
        get
        {
            return TextPrefabList.single;
        }
    }

    public Image outline;
    public TMP_Text text;

    bool lastMouseHoverState = false;
    bool Runup;

    internal override void SetData(int key, VisionTextPreset value)
    {
        this.Data = value;
        this.DataIndex = key;

        VisionHelper.LoadPresetData(this.text, value);

        VisionFont vfont = value.Font.GetFont();

        this.name = vfont.DisplayName;
        this.text.text = vfont.CN_Support ? "示例字体" : "Sample Text";
        // 暂时使用黑色
        text.color = Color.black;
        // 初始化为false
        lastMouseHoverState = false;
        outline.CrossFadeAlpha(0, 0.01f, false);
    }

    internal void SetData2(BuildInFonts fontdata)
    {
        name = fontdata.FontName;
        text.font = fontdata.fontFile;
        text.text = fontdata.CNSupport ? "示例字体" : "Sample Text";
    }

    protected override void Start()
    {
        outline.CrossFadeAlpha(0f, .01f, false);
    }

    protected override void Update()
    {
        if (!TextPrefabsPanel.instance.isOn)
            return;

        if (MouseOn != lastMouseHoverState)
        {
            lastMouseHoverState = MouseOn;
            outline.CrossFadeAlpha(MouseOn ? 1f : 0, .335f, true);
        }

        if (MouseOn && UserInputUtility.GetDown())
        {
            DragDropDisplay.SetOn(text, 1);
            Runup = true;
        }

        // Any release ends the drag display, even for items that were never pressed. Only an item
        // that saw the press while hovered (Runup) creates text, and Runup resets either way.
        if (UserInputUtility.GetUp())
        {
            DragDropDisplay.SetOff();

            if (VisionApp.MouseInEditorArea && Runup)
                VisionApp.Editor.BuildNewText(Data);
            Runup = false;
        }

        // The item's position is reassigned every frame from the shared list, using DataIndex.
        this.rect.anchoredPosition = controller.GetIndexLocation(DataIndex);
    }
}

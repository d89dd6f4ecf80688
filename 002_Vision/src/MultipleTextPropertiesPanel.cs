/*
 * Edits text formatting across a multi-selection of text items. Each control's event runs a setter
 * through ForEachSelectedItem, which applies it to every selected item once two or more are
 * selected. Font style and alignment are properties that translate between TextMeshPro enum values
 * and toggles, identified by object name, in two custom toggle groups. Spacing values are scaled
 * by each item's font size, and color, alpha, font and size changes write straight to each item's
 * text component.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Vision.Module;

public class MultipleTextPropertiesPanel : EditorPanel<MultipleTextPropertiesPanel>
{
    [Header("基本属性")]
    public Button FontSelection;
    public Button fontSizeBigger, fontSizeSmaller;

    public ColorItem FontColor;
    [SerializeField]
    CustomToggleGroup m_AlignStyle;
    [SerializeField]
    Toggle alignLeft, alignCenter, alignRight;
    [SerializeField]
    CustomToggleGroup m_FontStyle;
    [SerializeField]
    Toggle bold, underline, italic;

    /// <summary>
    /// These must equal the toggle objects' names in the groups, since both properties match on the
    /// active toggle's name; the italic toggle is named "italics".
    /// </summary>
    const string n_alignLeft = "alignLeft";
    const string n_alignRight = "alignRight";
    const string n_alignCenter = "alignCenter";

    const string n_Bold = "bold";
    const string n_UnderLine = "underline";
    const string n_Italic = "italics";

    /// <summary>
    /// With no active toggle the style is Normal; an active toggle with any other name throws.
    /// </summary>
    public TMPro.FontStyles FontStyle
    {
        get
        {
            Toggle activeToggle = m_FontStyle.ActiveToggle;
            if (!activeToggle) return TMPro.FontStyles.Normal;
            switch (activeToggle.name)
            {
                case n_Bold:
                    return TMPro.FontStyles.Bold;
                case n_Italic:
                    return TMPro.FontStyles.Italic;
                case n_UnderLine:
                    return TMPro.FontStyles.Underline;
                default:
                    throw new Exception("返回的字体样式不对" + activeToggle.name);

            }
        }
        // Only single styles map to a toggle; combined flags such as Bold|Italic hit the default
        // and clear every toggle.
        set
        {
            switch (value)
            {
                case TMPro.FontStyles.Normal:
                    m_FontStyle.SetAllTogglesOff();
                    break;
                case TMPro.FontStyles.Bold:
                    m_FontStyle.SetOnToggle(n_Bold);
                    break;
                case TMPro.FontStyles.Italic:
                    m_FontStyle.SetOnToggle(n_Italic);
                    break;
                case TMPro.FontStyles.Underline:
                    m_FontStyle.SetOnToggle(n_UnderLine);
                    break;
                default:
                    m_FontStyle.SetAllTogglesOff();
                    break;
            }
        }
    }
    public TMPro.TextAlignmentOptions Alignment
    {
        // Unlike FontStyle, having no active toggle throws here.
        get
        {
            Toggle toggle = m_AlignStyle.ActiveToggle;
            if (!toggle)
                throw new Exception(base.name + "+" + m_AlignStyle.name + " has no active toggle.");
            switch (toggle.name)
            {

                case n_alignLeft:
                    return TMPro.TextAlignmentOptions.Left;
                case n_alignRight:
                    return TMPro.TextAlignmentOptions.Right;

                case n_alignCenter:
                    return TMPro.TextAlignmentOptions.Center;

                default:
                    throw new Exception(base.name + "+" + m_AlignStyle.name + " 无法获取正确的align方式.");
            }
        }
        // Top-row alignments share a toggle with their plain counterpart, so TopLeft selects the
        // left toggle; any alignment outside these six throws.
        set
        {
            switch (value)
            {
                case TMPro.TextAlignmentOptions.Left:
                    m_AlignStyle.SetOnToggle(n_alignLeft);
                    break;
                case TMPro.TextAlignmentOptions.TopLeft:
                    m_AlignStyle.SetOnToggle(n_alignLeft);
                    break;
                case TMPro.TextAlignmentOptions.Center:
                    m_AlignStyle.SetOnToggle(n_alignCenter);
                    break;
                case TMPro.TextAlignmentOptions.Top:
                    m_AlignStyle.SetOnToggle(n_alignCenter);
                    break;
                case TMPro.TextAlignmentOptions.Right:
                    m_AlignStyle.SetOnToggle(n_alignRight);
                    break;
                case TMPro.TextAlignmentOptions.TopRight:
                    m_AlignStyle.SetOnToggle(n_alignRight);
                    break;
                default:
                    throw new Exception("设置对其方式的时候有误:" + value.ToString());

            }
        }

    }

    public NumberBox lineSpacing;
    public NumberBox charSpacing;
    public NumberBox Alpha;




    void Start()
    {
        FontSelection.onClick.AddListener(TryDisplayFontSelection);
        // Each click steps every selected text's fontSize by 0.001 up or down, added to its
        // current size.
        fontSizeBigger.onClick.AddListener(() => FontSizeChangeas(0.001f));
        fontSizeSmaller.onClick.AddListener(() => FontSizeChangeas(-0.001f));
        FontColor.OnValueChanged.AddListener((fontColor) => SetCurrentTextColor(fontColor));
        Alpha.OnValueChanged.AddListener(alpha => SetCurrentTextColorAlpha(alpha));
        // Both groups call their handlers on any toggle change, and the handlers read the whole
        // group state rather than the toggle passed in.
        m_AlignStyle.OnToggleChanged.AddListener((tg) => ChangeTextAlignStyle());
        m_FontStyle.OnToggleChanged.AddListener((tg) => ChangeTextFontStyle());
        lineSpacing.OnValueChanged.AddListener(spacing => SetCurrentTextLineSpacing(spacing));
        charSpacing.OnValueChanged.AddListener(spacing => SetCurrentTextCharSpacing(spacing));
        OnVisibleChanged.AddListener(ison => { if (ison) SyncBackgroundData(); });
        SyncBackgroundData();
    }

    private void TryDisplayFontSelection()
    {
        // Opens the font picker 15 units below the button and applies the picked font's name to
        // the selection.
        VisionFontSelection.SetOn(FontSelection.transform.position - new Vector3(0, 15, 0), OnSelectVisionFont);
    }

    private void OnSelectVisionFont(VisionFont font)
    {
        SetFontTo(font.FontName);
    }

    private void SyncBackgroundData()
    {
    }

    /// <summary>
    /// Returns unless two or more items are selected; non-text items arrive as null, which every
    /// setter below checks before use.
    /// </summary>
    void ForEachSelectedItem(Action<MonoVisionText> method)
    {
        if (VisionApp.Editor.Data.SelectedItems.Count < 2 || VisionApp.Editor?.Data?.SelectedItems == null) return;
        foreach (MonoVisionItem item in VisionApp.Editor.Data.SelectedItems)
        {
            MonoVisionText mvt = item as MonoVisionText;
            method?.Invoke(mvt);
        }
    }
    void SetCurrentTextLineSpacing(float spacing)
    {

        ForEachSelectedItem(mvt =>
        {
            if (!mvt)
                return;
            // Line spacing scales with each item's own font size: box 0.002 on fontSize 0.05 gives
            // 0.002 × 0.05 × 1000 = 0.1.
            mvt.txtComponent.lineSpacing = spacing * mvt.txtComponent.fontSize * 1000;
        });
    }
    void SetCurrentTextCharSpacing(float spacing)
    {

        ForEachSelectedItem(mvt =>
        {
            if (!mvt)
                return;
            // Character spacing uses the same font-size scaling as line spacing.
            mvt.txtComponent.characterSpacing = spacing * mvt.txtComponent.fontSize * 1000f;

        });
    }
    void ChangeTextFontStyle()
    {
        ForEachSelectedItem(mvt =>
        {
            if (!mvt)
                return;
            // The property is read per item when a toggle changes, so the item's style follows the
            // group's active toggle.
            mvt.txtComponent.fontStyle = FontStyle;
        });

    }
    void ChangeTextAlignStyle()
    {
        ForEachSelectedItem(mvt =>
        {
            if (!mvt)
                return;
            // An empty alignment group makes Alignment throw inside this callback, which stops the
            // loop at the first text item.
            mvt.txtComponent.alignment = Alignment;
        });

    }
    /// <summary>
    /// Only alpha changes; RGB stays as each text had it, unlike SetCurrentTextColor, which
    /// replaces all four channels.
    /// </summary>
    void SetCurrentTextColorAlpha(float alpha)
    {
        ForEachSelectedItem(mvt =>
        {
            if (!mvt)
                return;
            var c = mvt.txtComponent.color;
            c.a = alpha;
            mvt.txtComponent.color = c;

        });
    }

    void SetCurrentTextColor(Color fontColor)
    {
        ForEachSelectedItem(mvt =>
        {
            if (!mvt)
                return;
            mvt.txtComponent.color = fontColor;
        });
    }

    void FontSizeChangeas(float v)
    {

        ForEachSelectedItem(mvt =>
        {
            if (!mvt) return;
            mvt.txtComponent.fontSize += v;
        });
    }
    void SetFontTo(string fontname)
    {
        ForEachSelectedItem(mvt =>
        {
            if (!mvt) return;
            // The font is looked up by name for each item.
            mvt.txtComponent.font = FontManager.GetVisionFont(fontname, false);
        });
    }
}

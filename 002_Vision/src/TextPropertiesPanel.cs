/*
 * Inspector panel that edits the text element currently selected in the editor: content, font,
 * size, color and alpha, alignment, style, spacing, and a TMP underlay used as a drop shadow.
 * Control events call handlers that write into the selection only while SetAble holds. SetAble
 * requires a MonoVisionText selection and no LockPanelSync, which is raised while controls are
 * being filled from element data. Typed text is not applied on each keystroke: the input field
 * only sets a dirty flag, and Update applies the text once per frame. When the panel becomes
 * visible it redraws the shadow controls from the element's style, then reloads the base controls
 * from the TMP component. Events are subscribed in Start and removed in OnDestroy.
 */
using TMPro;
using Vision.Module;
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.Events;

public class TextPropertiesPanel : EditorPanel<TextPropertiesPanel>
{
    public static bool SyncByPanel = false;

    [Header("基本属性")]
    public InputField textInputField;
    public Button FontSelection;
    public Button fontSizeBigger;
    public Button fontSizeSmaller;

    public ColorItem FontColor;
    [SerializeField] private CustomToggleGroup m_AlignStyle;
    [SerializeField] private CustomToggleGroup m_FontStyle;
    public NumberBox lineSpacing;
    public NumberBox charSpacing;
    public NumberBox Alpha;

    [Header("效果")]
    [SerializeField] private UserSwitch HasShadowSw;
    [SerializeField] private ColorItem ShadowColor;
    [SerializeField] private NumberBox ShadowAlpha;
    [SerializeField] private NumberBox ShadowAngle;
    [SerializeField] private NumberBox ShadowDistence;
    [SerializeField] private NumberBox ShadowDilate;
    [SerializeField] private NumberBox ShadowSoftness;
    [SerializeField] private CanvasGroup ShadowProperties;

    [Header("高级")]
    public ToggleButtons FillIn;
    public Button RectangleCopy;
    public Button CircleCopy;
    public ColorItem FillInColor;
    public ColorItem FillOutColor;
    public NumberBox FillAngle;
    public NumberBox FillAlpha;
    public ColorItem FillRectOutline;

    [SerializeField] Toggle italic;
    [SerializeField] Toggle bold;
    [SerializeField] Toggle underline;
    [SerializeField] Toggle alignLeft;
    [SerializeField] Toggle alignCenter;
    [SerializeField] Toggle alignRight;

    /// <summary>
    /// Set by every input change and cleared only after the text reaches an editable selection, so
    /// pending text waits while SetAble is false.
    /// </summary>
    private bool isInputFieldValueDirty = false;

    /// <summary>
    /// 元素是否正在被编辑中
    /// </summary>
    public static bool IsFieldEditing => instance.textInputField.isFocused;

    /// <summary>
    /// Each size step multiplies or divides by this ratio, e.g. 20 -&gt; 27 -&gt; 36.45, and
    /// shrinking from 27 returns 20.
    /// </summary>
    float fontResizeRatio = 1.35f;

    /// <summary>
    /// Maps the single active toggle, by GameObject name, to one style; no active toggle means
    /// Normal and an unrecognised name throws.
    /// </summary>
    public TMPro.FontStyles FontStyle
    {
        get
        {
            var on = m_FontStyle.ActiveToggle;
            if (!on)
                return FontStyles.Normal;
            switch (on.name)
            {
                case n_Bold: return FontStyles.Bold;
                case n_Italic: return FontStyles.Italic;
                case n_UnderLine: return FontStyles.Underline;
                default:
                    throw new Exception("返回的字体样式不对" + on.name);
            }
        }
        set
        {
            // Combined flags such as Bold|Italic match no case, so they fall to default and clear
            // every toggle.
            switch (value)
            {
                case FontStyles.Normal:
                    m_FontStyle.SetAllTogglesOff();
                    return;
                case FontStyles.Bold:
                    m_FontStyle.SetOnToggle(n_Bold);
                    return;
                case FontStyles.Italic:
                    m_FontStyle.SetOnToggle(n_Italic);
                    return;
                case FontStyles.Underline:
                    m_FontStyle.SetOnToggle(n_UnderLine);
                    return;
                default:
                    m_FontStyle.SetAllTogglesOff();

                    return;
            }
        }
    }
    /// <summary>
    /// Unlike FontStyle, the getter throws when no toggle is active. The getter only returns Left,
    /// Center or Right, so setting TopRight and reading back yields Right.
    /// </summary>
    public TextAlignmentOptions Alignment
    {
        get
        {
            var on = m_AlignStyle.ActiveToggle;
            if (!on)
                throw new Exception(this.name + "+" + m_AlignStyle.name + " has no active toggle.");

            switch (on.name)
            {
                case n_alignLeft: return TextAlignmentOptions.Left;
                case n_alignRight: return TextAlignmentOptions.Right;
                case n_alignCenter: return TextAlignmentOptions.Center;
                default:
                    throw new Exception(this.name + "+" + m_AlignStyle.name + " GG.");
            }
        }

        set
        {
            // An unset (0) alignment is treated as TopLeft, which selects the left toggle.
            if (value == 0)
            {
                value = TextAlignmentOptions.TopLeft;
            }
            // Top-row and middle-row alignments share a toggle; any other alignment, e.g. a bottom
            // one, logs an error and shows left.
            switch (value)
            {
                case TextAlignmentOptions.Left:
                    m_AlignStyle.SetOnToggle(n_alignLeft);
                    break;
                case TextAlignmentOptions.TopLeft:
                    m_AlignStyle.SetOnToggle(n_alignLeft);
                    break;
                case TextAlignmentOptions.Center:
                    m_AlignStyle.SetOnToggle(n_alignCenter);
                    break;
                case TextAlignmentOptions.Top:
                    m_AlignStyle.SetOnToggle(n_alignCenter);
                    break;
                case TextAlignmentOptions.Right:
                    m_AlignStyle.SetOnToggle(n_alignRight);
                    break;
                case TextAlignmentOptions.TopRight:
                    m_AlignStyle.SetOnToggle(n_alignRight);
                    break;
                default:
                    Debug.LogError("设置对其方式的时候有误:" + value);
                    m_AlignStyle.SetOnToggle(n_alignLeft);
                    break;
            }
        }
    }

    [Header("other"), SerializeField] Text titleText;
    /// <summary>
    /// Null, and therefore false, when nothing is selected or the selection is not a
    /// MonoVisionText.
    /// </summary>
    MonoVisionText COM => VisionApp.Editor.Data.CurrentSelect as MonoVisionText;
    /// <summary>
    /// Null whenever SetAble is false, so it is only dereferenced after a SetAble check.
    /// </summary>
    TMP_Text TXT => SetAble ? COM.txtComponent : null;

    /// <summary>
    /// These names must match the GameObject names of the toggles inside the two toggle groups.
    /// </summary>
    private const string n_alignLeft = "alignLeft";
    private const string n_alignRight = "alignRight";
    private const string n_alignCenter = "alignCenter";
    private const string n_Bold = "bold";
    private const string n_UnderLine = "underline";
    private const string n_Italic = "italics";
    private bool SetAble => COM && !LockPanelSync;


    /// <summary>
    /// Raised while controls are set from element data, so change events fired by those setters do
    /// not write back into the element.
    /// </summary>
    private bool LockPanelSync = false;

    /// <summary>
    /// Subscribing first registers OnPanelStateChange ahead of this listener, so on show the shadow
    /// controls are redrawn before the base controls are synced; the direct calls cover the
    /// selection present at start.
    /// </summary>
    private void Start()
    {
        SubscribeEvent();
        OnVisibleChanged.AddListener((on) =>
        {
            if (on)
            {
                SyncBackgroundData();
                SyncPanelInformations();
            }
        });
        SyncBackgroundData();
        SyncPanelInformations();

    }

    /// <summary>
    /// Applies at most one SetText per frame, however many input changes happened in that frame.
    /// </summary>
    private void Update()
    {
        if (isInputFieldValueDirty)
            ReadInputFieldValue();
    }

    private void ReadInputFieldValue()
    {
        if (SetAble)
        {
            COM.SetText(textInputField.text);
            isInputFieldValueDirty = false;
        }
    }

    private void OnDestroy()
    {
        UnSubscribeEvent();
    }

    private void SubscribeEvent()
    {
        SubscribeBaseEvent();
        SubscribeShadowEffectEvent();
        OnVisibleChanged.AddListener(OnPanelStateChange);
    }

    private void UnSubscribeEvent()
    {
        UnSubscribeBaseEvent();
        UnSubscribeShadowEffectEvent();
        OnVisibleChanged.RemoveListener(OnPanelStateChange);
    }

    private void SubscribeShadowEffectEvent()
    {
        HasShadowSw.OnValueChanged.AddListener(OnShadowSwitchTrigger);
        ShadowColor.OnValueChanged.AddListener(OnShadowColorChanged);
        ShadowAlpha.OnValueChanged.AddListener(OnShadowColorAlphaChanged);
        ShadowAngle.OnValueChanged.AddListener(OnShadowAngleChanged);
        ShadowDistence.OnValueChanged.AddListener(OnShadowDistenceChanged);
        ShadowDilate.OnValueChanged.AddListener(OnShadowDilateChanged);
        ShadowSoftness.OnValueChanged.AddListener(OnShadowSoftnessChanged);
    }

    private void UnSubscribeShadowEffectEvent()
    {
        HasShadowSw.OnValueChanged.RemoveListener(OnShadowSwitchTrigger);
        ShadowColor.OnValueChanged.RemoveListener(OnShadowColorChanged);
        ShadowAlpha.OnValueChanged.RemoveListener(OnShadowColorAlphaChanged);
        ShadowAngle.OnValueChanged.RemoveListener(OnShadowAngleChanged);
        ShadowDistence.OnValueChanged.RemoveListener(OnShadowDistenceChanged);
        ShadowDilate.OnValueChanged.RemoveListener(OnShadowDilateChanged);
        ShadowSoftness.OnValueChanged.RemoveListener(OnShadowSoftnessChanged);
    }
    private void SubscribeBaseEvent()
    {
        textInputField.onValueChanged.AddListener(SetInputFieldValueDirty);
        FontSelection.onClick.AddListener(DisplayFontSelection);
        fontSizeBigger.onClick.AddListener(FontSizeChangeasBigger);
        fontSizeSmaller.onClick.AddListener(FontSizeChangeasSmaller);
        FontColor.OnValueChanged.AddListener(SetCurrentTextColor);
        Alpha.OnValueChanged.AddListener(SetCurrentTextColorAlpha);
        m_AlignStyle.OnToggleChanged.AddListener(OnAlignStyleChange);
        m_FontStyle.OnToggleChanged.AddListener(OnFontStyleChange);
        lineSpacing.OnValueChanged.AddListener(SetCurrentTextLineSpacing);
        charSpacing.OnValueChanged.AddListener(SetCurrentTextCharSpacing);
    }

    private void UnSubscribeBaseEvent()
    {
        textInputField.onValueChanged.RemoveListener(SetInputFieldValueDirty);
        FontSelection.onClick.RemoveListener(DisplayFontSelection);
        fontSizeBigger.onClick.RemoveListener(FontSizeChangeasBigger);
        fontSizeSmaller.onClick.RemoveListener(FontSizeChangeasSmaller);
        FontColor.OnValueChanged.RemoveListener(SetCurrentTextColor);
        Alpha.OnValueChanged.RemoveListener(SetCurrentTextColorAlpha);
        m_AlignStyle.OnToggleChanged.RemoveListener(OnAlignStyleChange);
        m_FontStyle.OnToggleChanged.RemoveListener(OnFontStyleChange);
        lineSpacing.OnValueChanged.RemoveListener(SetCurrentTextLineSpacing);
        charSpacing.OnValueChanged.RemoveListener(SetCurrentTextCharSpacing);
    }

    /// <summary>
    /// Runs only when the panel is shown with a text element selected.
    /// </summary>
    private void OnPanelStateChange(bool arg0)
    {
        if (arg0 == true && COM)
        {
            Debug.Log(string.Format("show {0} m state {1}", this.name, arg0));
            ReDrawPanelShadowEffect(COM.Text);
            (VisionApp.Editor.Data.CurrentSelect as MonoVisionText).ManualFilterSize();
        }
    }

    private void OnShadowSoftnessChanged(float arg0)
    {
        if (SetAble)
            COM.SetMat("_UnderlaySoftness", arg0);
    }

    /// <summary>
    /// Maps the panel value onto the material range: 0 -&gt; -1, 0.5 -&gt; 0, 1 -&gt; 1.
    /// </summary>
    private void OnShadowDilateChanged(float arg0)
    {
        if (SetAble)
            COM.SetMat("_UnderlayDilate", arg0 * 2 - 1);
    }

    /// <summary>
    /// The distance control drives the X offset; ReDrawPanelShadowEffect reads it back from
    /// ColorOffset.x.
    /// </summary>
    private void OnShadowDistenceChanged(float x)
    {
        if (SetAble)
            COM.SetMat("_UnderlayOffsetX", x);
    }

    /// <summary>
    /// The angle control drives the Y offset, read back from ColorOffset.y.
    /// </summary>
    private void OnShadowAngleChanged(float y)
    {
        if (SetAble)
            COM.SetMat("_UnderlayOffsetY", y);
    }

    /// <summary>
    /// Color and alpha come from separate controls, so each handler combines its own value with the
    /// other control's current value.
    /// </summary>
    private void OnShadowColorAlphaChanged(float arg0)
    {
        var c = ShadowColor.Color;
        c.a = arg0;
        if (SetAble)
            COM.SetMat("_UnderlayColor", c);
    }

    private void OnShadowColorChanged(Color arg0)
    {
        var c = arg0;
        c.a = ShadowAlpha.Value;
        if (SetAble)
            COM.SetMat("_UnderlayColor", c);
    }

    /// <summary>
    /// Also relabels the switch and dims the shadow controls to 0.65 alpha without input while off.
    /// </summary>
    private void OnShadowSwitchTrigger(bool arg0)
    {
        HasShadowSw.GetComponentInChildren<Text>().text = arg0 ? "开启" : "关闭";

        if (arg0)
        {
            // A dilate of 0.01 or less is treated as an unset shadow, so defaults are applied
            // (softness 0.5, dilate 0.5 -> material 0, distance 1, angle -1); otherwise the
            // current control values are pushed again.
            if (ShadowDilate.Value <= 0.01f)
            {
                ShadowSoftness.SetValue(0.5f, true);
                ShadowDilate.SetValue(0.5f, true);
                ShadowDistence.SetValue(1f, true);
                ShadowAngle.SetValue(-1f, true);
                var c = ShadowColor.Color;
                c.a = ShadowAlpha.Value;
                OnShadowColorChanged(c);
            }
            else
            {
                OnShadowSoftnessChanged(ShadowSoftness.Value);
                OnShadowDilateChanged(ShadowDilate.Value);
                OnShadowDistenceChanged(ShadowDistence.Value);
                OnShadowAngleChanged(ShadowAngle.Value);
                var c = ShadowColor.Color;
                c.a = ShadowAlpha.Value;
                OnShadowColorChanged(c);
            }
        }
        else
        {
            // Turning off writes softness 0 and dilate -1 (0 * 2 - 1) instead of removing the
            // underlay; the other shadow values stay in the material.
            OnShadowSoftnessChanged(0);
            OnShadowDilateChanged(0);
        }
        if (SetAble)
            COM.Text.Style.HasShadow = arg0;
        if (ShadowProperties)
        {
            ShadowProperties.alpha = arg0 ? 1 : 0.65f;
            ShadowProperties.blocksRaycasts = ShadowProperties.interactable = arg0;
        }
    }

    private void DrawPanel()
    {
        if (!SetAble)
            return;
        var txt = COM.Text;

        ReDrawPanelBase(txt);
    }

    /// <summary>
    /// Fills the shadow controls with the lock raised, then releases it and runs the switch handler
    /// so the material and control enablement match the stored style.
    /// </summary>
    private void ReDrawPanelShadowEffect(VisionText txt)
    {
        LockPanelSync = true;
        HasShadowSw.IsOn = txt.Style.HasShadow;
        ShadowColor.Color = txt.Style.ShadowColor;
        // Alpha is taken from the color just assigned, so it reflects the style's shadow color
        // alpha.
        ShadowAlpha.SetValue(ShadowColor.Color.a, false);
        ShadowAngle.SetValue(txt.Style.ColorOffset.y, false);
        ShadowDistence.SetValue(txt.Style.ColorOffset.x, false);
        ShadowDilate.SetValue(txt.Style.ColorSize / 2, false);
        ShadowSoftness.SetValue(txt.Style.Softness, false);
        LockPanelSync = false;

        OnShadowSwitchTrigger(HasShadowSw.IsOn);
    }


    /// <summary>
    /// Opens the font picker 15 units below the font button; the chosen font is applied to the
    /// selection.
    /// </summary>
    void DisplayFontSelection()
    {
        Vector3 offset = Vector3.up * 15;
        VisionFontSelection.SetOn(FontSelection.transform.position - offset, (vfont) =>
        {
            SetCurrentFontName(vfont.FontName);
        });
    }
    /// <summary>
    /// Reads from the element's data model, not from the TMP component, and casts the stored values
    /// to the TMP enums.
    /// </summary>
    private void ReDrawPanelBase(VisionText txt)
    {
        LockPanelSync = true;
        textInputField.text = txt.PlainText;
        string fontname = txt.Font.FontName;
        SetFontLabelText(fontname);
        FontColor.Color = txt.Font.FontColor;
        Alignment = (TextAlignmentOptions)txt.Style.Alignment;
        FontStyle = (FontStyles)txt.Style.FontStyle;
        charSpacing.SetValue(txt.Style.CharSpacing, false);
        lineSpacing.SetValue(txt.Style.LineSpacing, false);

        Alpha.SetValue(txt.Font.FontColor.a, false);
        LockPanelSync = false;
    }
    /// <summary>
    /// Looks up the first Text under the font button once and reuses it on later calls.
    /// </summary>
    void SetFontLabelText(string fontName)
    {
        if (!fontNameLabel)
        {
            fontNameLabel = FontSelection.GetComponentInChildren<Text>();
        }
        if (fontNameLabel)
        {
            fontNameLabel.text = fontName;
        }
    }

    Text fontNameLabel;
    void OnAlignStyleChange(Toggle tg)
    {
        ChangeTextAlignStyle();
    }
    void OnFontStyleChange(Toggle tg)
    {
        ChangeTextFontStyle();
    }
    /// <summary>
    /// Only the sign of the argument matters; FontSizeChangeas ignores its size.
    /// </summary>
    void FontSizeChangeasSmaller()
    {
        FontSizeChangeas(-0.001f);
    }
    void FontSizeChangeasBigger()
    {
        FontSizeChangeas(0.001f);
    }
    /// <summary>
    /// Also refreshes the color control so its swatch matches the new alpha.
    /// </summary>
    void SetCurrentTextColorAlpha(float alpha)
    {
        if (SetAble)
        {
            var c = TXT.color;
            c.a = alpha;
            TXT.color = c;
            FontColor.Color = TXT.color;
        }
    }
    void SetCurrentTextCharSpacing(float spacing) //设置字间距
    {
        if (SetAble)
        {
            // The panel value is relative to font size, e.g. 0.01 at size 20 becomes 200;
            // SyncPanelInformations divides by the same factor.
            COM.txtComponent.characterSpacing = spacing * TXT.fontSize * 1000;
            COM.ManualFilterSize();
        }
    }
    void SetCurrentTextLineSpacing(float spacing)
    {
        if (SetAble)
        {
            // Same scaling as character spacing, e.g. 0.02 at size 30 becomes 600.
            COM.txtComponent.lineSpacing = spacing * TXT.fontSize * 1000;
            COM.ManualFilterSize();
        }
    }

    void ChangeTextFontStyle()
    {
        if (SetAble)
            COM.txtComponent.fontStyle = FontStyle;
    }
    void ChangeTextAlignStyle()
    {
        if (SetAble)
            COM.txtComponent.alignment = Alignment;
    }
    /// <summary>
    /// The picked color's alpha is replaced by the alpha box value, keeping the two controls
    /// consistent.
    /// </summary>
    void SetCurrentTextColor(Color fontColor)
    {
        if (SetAble)
        {
            fontColor.a = Alpha.Value;
            TXT.color = fontColor;
            Alpha.SetValue(fontColor.a, true);
        }
    }

    void SyncBackgroundData()
    {
    }
    void FontSizeChangeas(float v) //字体调整
    {
        // Positive values grow by fontResizeRatio and others shrink by it; the viewport height is
        // adjusted after either.
        if (SetAble)
        {
            if (v > 0)
            {
                COM.txtComponent.fontSize *= fontResizeRatio;
                COM.AdjustViewPortHeight();
            }
            else
            {
                COM.txtComponent.fontSize /= fontResizeRatio;
                COM.AdjustViewPortHeight();
            }
        }
    }
    void SetCurrentFontName(string fontName)
    {
        if (SetAble)
        {
            COM.SetFontName(fontName);
            SetFontLabelText(fontName);
        }
    }
    void SetInputFieldValueDirty(string arg0)
    {
        isInputFieldValueDirty = true;
    }
    /// <summary>
    /// Marked obsolete with error set, so any call fails to compile; text goes through the dirty
    /// flag instead.
    /// </summary>
    [System.Obsolete("Using set value dirty instead", true)]
    void SetCurrentText(string txt)
    {
        if (SetAble)
            COM.SetText(txt);
    }
    /// <summary>
    /// Reads from the live TMP component; spacings are divided by fontSize * 1000, e.g. lineSpacing
    /// 600 at size 30 shows as 0.02.
    /// </summary>
    public void SyncPanelInformations()
    {
        if (SetAble)
        {
            textInputField.text = TXT.text;
            string fontname = TXT.font.name;
            SetFontLabelText(fontname);
            Alpha.SetValue(TXT.color.a, true);
            FontColor.Color = TXT.color;
            FontStyle = TXT.fontStyle;
            Alignment = TXT.alignment;
            charSpacing.SetValue(TXT.characterSpacing / TXT.fontSize / 1000, true);
            lineSpacing.SetValue(TXT.lineSpacing / TXT.fontSize / 1000, true);
        }
    }
}

/*
 * Edits the stroke and fill of the SVG selected in the editor. Showing the panel binds SVG to the
 * current selection and copies its values into the widgets while LockeventChange is set; hiding
 * the panel drops the binding. Widget handlers forward each edit to the bound SVG, skipping events
 * raised while the lock is set. Every pointer release triggers a ReDraw.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SVGShapePropertiesPanel : EditorPanel<SVGShapePropertiesPanel>
{
    public ColorItem LineColor;
    public IN_NumberBox OutlineAlpha;

    public ColorItem FillColor;
    public IN_NumberBox FillAlpha;

    public IN_NumberBox StrokeSize;

    public IN_NumberBox Control_1;
    public IN_NumberBox Control_2;
    public IN_NumberBox Control_3;

    public Dropdown JoinLineType;
    public GameObject[] Controls;

    MonoVisionSVG SVG;
    /// <summary>
    /// This is true only inside OnShowPanel. While the panel loads the selection's values into the
    /// widgets, the handlers that check it do not write those values back to the SVG.
    /// </summary>
    bool LockeventChange;


    protected override void Awake()
    {
        base.Awake();
        SubscribeEvent();
    }

    void Update()
    {
        // Redrawing happens on pointer release rather than on each change, so the drawing
        // refreshes once a slider or picker drag ends.
        if (UserInputUtility.GetUp())
            SVG?.ReDraw();
    }

    void OnDestroy()
    {
        UnSubscribeEvent();
    }

    void UnSubscribeEvent()
    {
        LineColor.OnValueChanged.RemoveListener(LineColorChanged);
        OutlineAlpha.OnValueChanged.RemoveListener(LineColorAlphaChanged);

        FillColor.OnValueChanged.RemoveListener(FillColorChanged);
        FillAlpha.OnValueChanged.RemoveListener(FillColorAlphaChanged);

        // The Control boxes were given anonymous delegates, which RemoveListener cannot match, so
        // all their listeners are cleared instead.
        Control_1.OnValueChanged.RemoveAllListeners();
        Control_2.OnValueChanged.RemoveAllListeners();
        Control_3.OnValueChanged.RemoveAllListeners();
        JoinLineType.onValueChanged.RemoveListener(OnJoinTypeChanged);

        OnVisibleChanged.RemoveListener(OnPanelVisibleChanged);
        StrokeSize.OnValueChanged.RemoveListener(LineSizeChanged);
    }

    void SubscribeEvent()
    {
        StrokeSize.OnValueChanged.AddListener(LineSizeChanged);

        // 添加listeners
        LineColor.OnValueChanged.AddListener(LineColorChanged);
        OutlineAlpha.OnValueChanged.AddListener(LineColorAlphaChanged);

        FillColor.OnValueChanged.AddListener(FillColorChanged);
        FillAlpha.OnValueChanged.AddListener(FillColorAlphaChanged);


        Control_1.OnValueChanged.AddListener(delegate (float value)
        {
            SetSVGControl(1, value);
        });
        Control_2.OnValueChanged.AddListener(delegate (float value)
        {
            SetSVGControl(1, value);
        });
        Control_3.OnValueChanged.AddListener(delegate (float value)
        {
            SetSVGControl(1, value);
        });

        JoinLineType.onValueChanged.AddListener(OnJoinTypeChanged);

        OnVisibleChanged.AddListener(OnPanelVisibleChanged);
    }

    private void LineSizeChanged(float arg0)
    {
        SVG?.SetLineWidth(arg0);
    }

    void OnPanelVisibleChanged(bool arg0)
    {
        if (arg0)
        {
            OnShowPanel();
        }
        else
        {
            OnHidePanel();
        }
    }

    void OnHidePanel()
    {
        SVG = null;
    }

    void OnShowPanel()
    {
        SVG = VisionApp.Editor.Data.CurrentSelect as MonoVisionSVG;
        // If the selection is not a MonoVisionSVG, SVG stays null, an error is logged, and the
        // widgets keep their old values. Later handlers then do nothing, because their calls are
        // null-conditional.
        if (!SVG)
        {
            UnityEngine.Debug.LogError("在没有选择到SVG的状态下打开了SVG属性面板");
            return;
        }

        LockeventChange = true;

        // 设置各pane的值
        LineColor.Color = SVG.GetLineColor();
        OutlineAlpha.SetValue(SVG.GetLineAlpha(), false);
        FillColor.Color = SVG.GetFillColor();
        FillAlpha.SetValue(SVG.GetFillAlpha(), false);

        StrokeSize.SetValue(SVG.GetLineWidth(), false);

        Vector2 v2 = SVG.GetSize();
        // The maximum stroke width is a quarter of the larger side, clamped to 20..150. A 200x80
        // shape allows 0.1..50, while a 40x30 shape still allows up to 20.
        float f = v2.x > v2.y ? v2.x : v2.y;
        f /= 4;
        f = Mathf.Clamp(f, 20, 150);
        StrokeSize.SetRange(0.1f, f);

        // The dropdown has two entries: round maps to index 1, and every other join type maps to
        // index 0.
        switch (SVG.GetLineJoinType())
        {
            case SvgStrokeLineJoin.miter:
                JoinLineType.value = 0;
                break;
            case SvgStrokeLineJoin.round:
                JoinLineType.value = 1;
                break;
            case SvgStrokeLineJoin.bevel:
                JoinLineType.value = 0;
                break;
            case SvgStrokeLineJoin.inherit:
                JoinLineType.value = 0;
                break;
            default:
                JoinLineType.value = 0;
                break;
        }

        LockeventChange = false;
    }

    private void OnJoinTypeChanged(int arg0)
    {
        if (LockeventChange)
            return;
        // This is the reverse mapping: index 1 means round and any other index means miter. A
        // bevel or inherit join therefore becomes miter after any dropdown change.
        SVG?.SetJoinType(arg0 == 1 ? SvgStrokeLineJoin.round : SvgStrokeLineJoin.miter);
    }

    void SetSVGControl(int v, float value)
    {
        if (LockeventChange) return;
    }

    void FillColorAlphaChanged(float arg0)
    {
        if (LockeventChange)
            return;
        SVG?.SetFillAlpha(arg0);
    }

    void FillColorChanged(Color arg0)
    {
        if (LockeventChange)
            return;
        SVG?.SetFillColor(arg0);
    }

    void LineColorAlphaChanged(float arg0)
    {
        if (LockeventChange)
            return;
        // Copies the new alpha into the colour swatch so the swatch and the alpha box agree.
        Color c = LineColor.Color;
        c.a = arg0;
        LineColor.Color = c;
        SVG?.SetLineAlpha(arg0);
    }

    void LineColorChanged(Color arg0)
    {
        if (LockeventChange)
            return;
        // The picker's own alpha is replaced by the outline alpha box, clamped to 0..1, so
        // transparency is set only through that box.
        arg0.a = Mathf.Clamp01(OutlineAlpha.Value);
        SVG?.SetLineColor(arg0);
    }
}

/*
 * Drives an editable TextMeshPro item on a canvas. It mirrors a VisionText model into an input
 * field, sizes the rectangle to the text's preferred height, and shifts the anchored position to
 * offset any size change. A static list of live items lets AnyTextEditing report whether any field
 * has focus. Releasing button 0 while lockSize is set clamps the width, re-measures the height
 * after a frame, and closes the undo record. Undo stores the whole TimeLineData snapshot before
 * and after each change.
 */
using Battlehub.Utils;
using HinxCor;
using HinxCor.Unity;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Vision.Module;
using Vision.Unity;

/// <summary>
/// Snapshot of one text item for undo: the rect size without padding, the world pose, the font size
/// and the text model as JSON.
/// </summary>
public struct TimeLineData_txt
{
    public Vector2 Size { get; set; }
    public Vector3 Position { get; set; }
    public Quaternion Rotation { get; set; }
    public Vector3 LocalScale { get; set; }

    public float FontSize { get; set; }

    public string TextJson { get; set; }
}

public class MonoVisionText : MonoVisionItem
{
    /// <summary>
    /// Padding added to sizeDelta on both axes beyond the text area; a TextFieldSize of (3, 1)
    /// gives sizeDelta (3.02, 1.02).
    /// </summary>
    private readonly float fixedBounce = 0.02f;

    [SerializeField] private TMP_Text _txtComponent;
    private TMP_InputFieldCustom _input;

    /// <summary>
    /// True when the properties panel or any live text item has an input field in focus.
    /// </summary>
    public static bool AnyTextEditing
    {
        get
        {
            //the panel.
            if (TextPropertiesPanel.IsFieldEditing) return true;

            foreach (var cell in allCells)
            {
                if (cell.IsFieldEditing) return true;
            }
            return false;
        }
    }

    public Vector2 TextFieldSize
    {
        get => Rect.sizeDelta - Vector2.one * fixedBounce;
        set
        {
            Rect.sizeDelta = value + fixedBounce * Vector2.one;
        }
    }

    public bool IsFieldEditing => input && input.isFocused;

    /// <summary>
    /// Each read builds a fresh snapshot. The model is serialised to a JSON string, so later edits
    /// to Text do not alter a stored snapshot.
    /// </summary>
    public TimeLineData_txt TimeLineData { get
        {
            return new TimeLineData_txt()
            {
                Size = TextFieldSize,
                FontSize = txtComponent.fontSize,
                LocalScale = transform.localScale,
                Position = transform.position,
                Rotation = transform.rotation,
                TextJson = VisionHelper.ToJson(Text)
            };
        }set
        {
            // Applies the snapshot; the text's content and style go first, then the font size, so
            // later height reads use the restored size.
            if (lockSize) Debug.Log("WRAMING : 尝试设置TIME LINE数据的时候,还锁定着数据");
            Text = VisionHelper.ToObject<VisionText>(value.TextJson);
            input.text = Text.TagText;
            Text.Deploy(input.textComponent);
            txtComponent.fontSize = value.FontSize;
            TextFieldSize = value.Size;

            transform.position = value.Position;
            transform.rotation = value.Rotation;
            transform.localScale = value.LocalScale;
        }
    }

    internal TMP_Text txtComponent
    {
        get
        {
            if (!_txtComponent)
            {
                _txtComponent = GetComponent<TMP_Text>();
            }
            return _txtComponent;
        }
    }

    public VisionText Text { get; set; }

    private TMP_InputFieldCustom input
    {
        get
        {
            if (!_input)
            {
                _input = GetComponent<TMP_InputFieldCustom>();
            }
            return _input;
        }
    }

    protected override void Awake()
    {
        allCells.Add(this);
    }
    private void Update()
    {
        UserInputUtility.Get(0);
        // A release of button 0 while lockSize is set commits the width change.
        if (UserInputUtility.GetUp(0) && lockSize)
        {
            UnlockSizeAndCalculateSize();
        }

        if (input.isFocused)
        {
            //在编辑的同时改变宽高的值
           AutoSizeAndFixAnchorPosition(1); 
        }
    }

    private void FixedUpdate()
    {
        // Turns editing off once a different item becomes the current selection.
        if (input && input.interactable && VisionApp.Editor.Data.CurrentSelect != this) //文本取消选择
        {
            DisableInput();
        }

    }
 
    protected override void OnDestroy()
    {
        allCells.Remove(this);
        base.OnDestroy();
    }

    public void ManualFilterSize()
    {
        AutoSizeAndFixAnchorPosition(0);
    }

    /// <summary>
    /// 自动调整 图文的大小 原始尺寸信息并不修改 除非 解锁该组件的、调整大小操作 <see cref="UnlockSizeAndCalculateSize"/>
    /// </summary>
    private void AutoSizeAndFixAnchorPosition(int regin = 0)
    {
        Vector2 originalSize = TextFieldSize;
        Vector2 newSize = new Vector2(Text.InputWidth, txtComponent.preferredHeight);
        // The squared threshold of 1e-6 skips shifts caused by tiny float differences.
        if ((originalSize - newSize).sqrMagnitude > 0.000001f)
        {
            TextFieldSize = newSize;
            // Example: the height grows from 1.0 to 1.2 at the same width. The delta (0, 0.2)
            // times 500 is (0, 100), and flipping y gives (0, -100), so the anchor moves down by
            // 100.
            var deltaSize = newSize - originalSize;
            deltaSize *= 500;
            deltaSize.y *= -1;
            Rect.anchoredPosition += deltaSize;
        }
    }

    /// <summary>
    /// 解锁相固组件的大小限制，由另一处存储规范调整的数据。
    /// </summary>
    private void UnlockSizeAndCalculateSize()
    {
        lockSize = false;
        CoroutineHelper.PushCoroutine(HandleAfterOverSizeControlAfter());
    }

    private IEnumerator HandleAfterOverSizeControlAfter()
    {
        // Size and anchor are captured before the width is committed, so the anchor can be offset
        // by the change afterwards.
        Vector2 SizeOld = TextFieldSize;
        Vector2 Anchorold = Rect.anchoredPosition;

        float newWidth = TextFieldSize.x;
        // Width is kept between 0.02 and 12; for example, 13 becomes 12.
        newWidth = Mathf.Clamp(newWidth, 0.02f, 12f);
        Text.InputWidth = newWidth;
        TextFieldSize = new Vector2(Text.InputWidth, txtComponent.preferredHeight);

        // Waits until the end of the frame so that preferredHeight is read after the text has been
        // laid out at the new width.
        yield return new WaitForEndOfFrame();

        Vector2 SizeNew = new Vector2(newWidth, txtComponent.preferredHeight);

        // Example: old (13, 1), new (12, 1.4). The delta is (1, -0.4), flipped to (1, 0.4) and
        // halved to (0.5, 0.2); times 1000, the anchor moves by (-500, -200). This is the same
        // shift AutoSizeAndFixAnchorPosition gives.
        var deltaSize = SizeOld - SizeNew;
        deltaSize.y *= -1;
        deltaSize *= 0.5f;

        Vector2 next = Anchorold - deltaSize * 1000;
        Rect.anchoredPosition = next;
        TextFieldSize = SizeNew;

        // The record closes only after the final size and position are set, so the after-state
        // includes them.
        EndRecord();
    }
    /// <summary>
    /// 解锁相固组件的大小限制，<see cref="VisionOverSizingControl"/> 的直接调用
    /// </summary>
    private void HandleAfterOverSizeControlAfterDirect()
    {
        // Same steps as HandleAfterOverSizeControlAfter, but with no frame wait and no undo close,
        // so preferredHeight is read at once.
        Vector2 SizeOld = TextFieldSize;
        Vector2 Anchorold = Rect.anchoredPosition;

        float newWidth = TextFieldSize.x;
        newWidth = Mathf.Clamp(newWidth, 0.02f, 12f);
        Text.InputWidth = newWidth;
        TextFieldSize = new Vector2(Text.InputWidth, txtComponent.preferredHeight);

        Vector2 SizeNew = new Vector2(newWidth, txtComponent.preferredHeight);

        var deltaSize = SizeOld - SizeNew;
        deltaSize.y *= -1;
        deltaSize *= 0.5f;

        Vector2 next = Anchorold - deltaSize * 1000;
        Rect.anchoredPosition = next;
        TextFieldSize = SizeNew;
    }

    public override void Flush()
    {
        // Reads the style back from the displayed text component, so Text matches what is on
        // screen.
        Text.ReadFrom(input.textComponent);
        Text.HierarchyIndex = transform.GetSiblingIndex();
        Text.location.ReadFromTransform(this.transform);
    }

    internal void SetVisionText(VisionText txt, bool SyncLocation = false)
    {
        // Places the item on the canvas plane (z = 0).
        Vector3 pos=transform.localPosition;
        pos.z = 0;
        transform.localPosition = pos;

        input.text = txt.TagText;//需要文本解析

        txt.Deploy(input.textComponent);

        Text = txt;
        // As last sibling it draws above the others, and its index goes into the name, for example
        // Text5 BY 2.
        transform.SetAsLastSibling();

        if (SyncLocation) VisionHelper.FromData(transform,txt.location);
        name = $"Text{transform.GetSiblingIndex()} BY {txt.GroupIndex}";
        DisplayAsync();
    }

    private void DisplayAsync()
    {
        CoroutineHelper.PushCoroutine(Redisplay());
    }

    public void SetText(string txt)
    {
        // Plain text and tag text become the same string, so no tags are kept.
        Text.PlainText = Text.TagText = txt;
        input.text = txt;
        AutoSizeAndFixAnchorPosition(0);
    }
    /// <summary>
    /// 启用全局文本输入框
    /// </summary>
    internal void EnableInput()
    {
        input.interactable = true;
        input.ActivateInputField();
    }

    internal void DisableInput()
    {
        input.interactable = false;
        input.DeactivateInputField(false);
    }

    /// <summary>
    /// 内容刷新 : 不需要的 锁定大小、修改背景图片等等操作
    /// </summary>
    /// <returns></returns>
    private IEnumerator Redisplay()
    {
        yield return new WaitForEndOfFrame();

        txtComponent.text = Text.PlainText;
        TextFieldSize = new Vector2(Text.InputWidth, txtComponent.preferredHeight);
        txtComponent.fontSize = Text.Font.FontSize;

        // The style is deployed 0.1 s after the text, size and font size above have been set.
        CoroutineHelper.DoInLater(delegate {
            Text.Deploy(txtComponent);
        },0.1f);
    }

    internal void AdjustViewPortHeight()=> HandleAfterOverSizeControlAfterDirect();

    internal void SetMat(string v, float arg0)
    {
        var mat = txtComponent.fontMaterial;
        Debug.Log($"Set {v},{arg0} in {mat.shader.name}");
        // Only a material whose shader has the property is changed; Flush then copies the new look
        // into Text.
        if(mat.HasProperty(v))
        {
            mat.SetFloat(v, arg0);
            Flush();
        }
    }

    internal void SetMat(string v, Color color)
    {
        var mat = txtComponent.fontMaterial;
        if (mat.HasProperty(v))
        {
            mat.SetColor(v, color);
            Flush();
        }
    }

    public override VirtualTransform GetObservationPoint()
    {
        var blockRoot = transform.GetComponentInParent<MonoVisionCanvas>();
        return blockRoot.GetObservationPoint();
    }

    internal void SetFontName(string fontName)
    {
        // The font change sits inside one undo record, and Flush reads the new font into Text
        // before the record closes.
        BeganRecord();

        Debug.Log($"BeforeSetFN sys FontName:{ txtComponent.font.name}, vision fontName {Text.Font.FontName}");
        txtComponent.font = FontManager.GetVisionFont(fontName, true);
        Flush();
        Debug.Log($"AfterSetFN sys FontName:{txtComponent.font.name}, vision fontName {Text.Font.FontName}");

        EndRecord();
    }

    internal override void EndRecord()
    {
        // Pairs with BeganRecord, which stores the before-value of TimeLineData.
        VisionApp.History.EndRecordValue(this, Strong.PropertyInfo((MonoVisionText mvt) => mvt.TimeLineData));
        VisionApp.History.EndRecord();
    }

    internal override void BeginRecord()
    {
        BeganRecord();
    }

    internal void BeganRecord()
    {
        VisionApp.History.BeginRecord();
        VisionApp.History.BeginRecordValue(this, Strong.PropertyInfo((MonoVisionText mvt) => mvt.TimeLineData));
    }

    public override MonoVisionItem Clone()
    {
        var newTxtObj = Instantiate(this,transform.parent);
        // The copy gets its own font material, so SetMat on one item leaves the other unchanged.
        newTxtObj.txtComponent.fontMaterial = Instantiate(txtComponent.fontMaterial);

        // The copy gets its own VisionText from SerializeClone and a new uid with the text_
        // prefix.
        newTxtObj.Text = SerializeHelper.SerializeClone(Text);
        newTxtObj.Text.GenerateUid("text_");
        return newTxtObj;
    }

    public override MaskableGraphic GetGraphic() => txtComponent;

    public override string GetUid() => Text.uid;

    /// <summary>
    /// Every live item, added in Awake and removed in OnDestroy; AnyTextEditing reads it.
    /// </summary>
    private static List<MonoVisionText> allCells = new List<MonoVisionText>();
}

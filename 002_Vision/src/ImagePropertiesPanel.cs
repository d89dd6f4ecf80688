/*
 * Edits the currently selected editor image through number boxes, a color control and buttons.
 * Start wires each control to an Apply method or button action, and these look up the selection
 * through mvi on every call, so the panel acts on whatever is selected at that moment. Most
 * handlers do nothing when the selection is not a MonoVisionImage. Size boxes hold 1000 times the
 * rect's sizeDelta, and the Apply methods divide back. SyncPanel copies position, size, alpha,
 * rotation and color from the image into the controls at start and whenever visibility changes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ImagePropertiesPanel : EditorPanel<ImagePropertiesPanel>
{
    public NumberBox PositionX;
    public NumberBox PositionY;

    public NumberBox SizeX;
    public NumberBox SizeY;

    public NumberBox Alpha;

    public NumberBox EulerAngleZ;

    public ColorItem Color;

    public Button ResetRotation;
    public Button HorizonFlip, VerticalFilp;

    public Button ChoseFileInstead;

    Vector2 position;
    Vector2 size;
    Color color;
    [SerializeField]
    Button setNativeSize, setScaleSize;

    public ColorItem OutlineColor;
    public NumberBox OutlineSize;
    public static ImagePropertiesPanel I => instance;
    /// <summary>
    /// Re-read on every access; null when the current selection is not a MonoVisionImage.
    /// </summary>
    MonoVisionImage mvi => VisionApp.Editor.Data.CurrentSelect as MonoVisionImage;
    /// <summary>
    /// Uses Unity's object-to-bool conversion, so it is false both for null and for a destroyed
    /// image.
    /// </summary>
    bool SetAble => mvi;
    RawImage IMG => mvi?.RawImage;
    RectTransform IRECT => mvi?.Rect;

    protected virtual void Start()
    {
        SubscribeEvent();
        SyncPanel();
    }
    void SubscribeEvent()
    {
        PositionX.OnValueChanged.AddListener((float value) =>
        {
            ApplyChangedPositionX(value);
        });
        PositionY.OnValueChanged.AddListener((float value) =>
        {
            ApplyChangedPositionY(value);
        });
        SizeX.OnValueChanged.AddListener((float sizex) =>
        {
            ApplyChangedSizeWidth(sizex);
        });
        SizeY.OnValueChanged.AddListener((float sizey) =>
        {
            ApplyChangedSizeHeight(sizey);
        });
        Alpha.OnValueChanged.AddListener((float alpha) =>
        {
            ApplyChangedAlpha(alpha);
        });
        EulerAngleZ.OnValueChanged.AddListener((float az) =>
        {
            ApplyChangedAngleZ(az);
        });
        Color.OnValueChanged.AddListener((Color c) =>
        {
            ApplyChangedColor(c);
        });
        setNativeSize.onClick.AddListener(_SetNativeSize);
        setScaleSize.onClick.AddListener(_SetScaleSize);
        HorizonFlip.onClick.AddListener(_HorizonFlip);
        VerticalFilp.onClick.AddListener(_VerticalFlip);
        ChoseFileInstead.onClick.AddListener(_ChooseImageFileInstead);
        ResetRotation.onClick.AddListener(_ResetRotationValue);
        OnVisibleChanged.AddListener(b =>
        {
            SyncPanel();
        });

    }

    private void UnSubscribeEvent()
    {
        PositionX.OnValueChanged.RemoveAllListeners();
        PositionY.OnValueChanged.RemoveAllListeners();

        SizeX.OnValueChanged.RemoveAllListeners();
        SizeY.OnValueChanged.RemoveAllListeners();
        Alpha.OnValueChanged.RemoveAllListeners();
        EulerAngleZ.OnValueChanged.RemoveAllListeners();
        Color.OnValueChanged.RemoveAllListeners();
        setNativeSize.onClick.RemoveListener(_SetNativeSize);
        setScaleSize.onClick.RemoveListener(_SetScaleSize);
        HorizonFlip.onClick.RemoveListener(_HorizonFlip);
        VerticalFilp.onClick.RemoveListener(_VerticalFlip);
        ChoseFileInstead.onClick.RemoveListener(_ChooseImageFileInstead);
        OnVisibleChanged.RemoveListener(b =>
        {
            SyncPanel();
        });

    }

    /// <summary>
    /// Keeps the rect's diagonal length but gives it the texture's aspect ratio: sizeDelta (3,4)
    /// has length 5, and a 200×100 texture normalizes to about (0.894,0.447), giving about
    /// (4.47,2.24).
    /// </summary>
    void _SetScaleSize()
    {
        if (SetAble)
        {
            var texture = mvi.RawImage.texture;
            if (texture == null)
                return;
            var v = IRECT.sizeDelta;
            var n = new Vector2(texture.width, texture.height);

            IRECT.sizeDelta = n.normalized * v.magnitude;

        }
    }
    /// <summary>
    /// SetNativeSize sizes the rect to the texture's pixels, and dividing by 1000 brings that to
    /// the scale the size boxes use, so a 512-pixel-wide texture becomes 0.512, which SyncPanel
    /// shows as 512.
    /// </summary>
    void _SetNativeSize()
    {
        if (SetAble)
        {
            mvi.RawImage.SetNativeSize();
            mvi.Rect.sizeDelta /= 1000f;
        }
    }
    void _ResetRotationValue()
    {
        ApplyChangedAngleZ(0f);
        EulerAngleZ.SetValue(0.0f, true);
    }
    /// <summary>
    /// Keeps the image's RGB and replaces only alpha, then goes through ApplyChangedColor so the
    /// same selection check applies.
    /// </summary>
    void ApplyChangedAlpha(float alpha)
    {
        if (IMG)
        {
            var c = IMG.color;
            c.a = alpha;
            ApplyChangedColor(c);
        }
    }
    void ApplyChangedColor(Color c)
    {
        if (SetAble)
            IMG.color = c;
    }
    void ApplyChangedAngleZ(float az)
    {
        if (SetAble)
        {

            var e = IRECT.localEulerAngles;
            e.z = az;
            IRECT.localEulerAngles = e;
        }
    }
    /// <summary>
    /// Box values are 1000 times sizeDelta: the scale-up, replace, scale-down leaves the other axis
    /// as it was and stores sizey/1000, so a box value of 300 sets the height to 0.3.
    /// </summary>
    void ApplyChangedSizeHeight(float sizey)
    {
        if (SetAble)
        {

            var s = IRECT.sizeDelta;
            s *= 1000;
            s.y = sizey;
            IRECT.sizeDelta = s / 1000f;
        }
    }
    void ApplyChangedSizeWidth(float sizex)
    {
        if (SetAble)
        {

            var s = IRECT.sizeDelta;
            s *= 1000;
            s.x = sizex;
            IRECT.sizeDelta = s / 1000f;
        }
    }
    void ApplyChangedPositionY(float value)
    {
        if (SetAble)
        {
            var pos = IRECT.anchoredPosition;
            pos.y = value;
            IRECT.anchoredPosition = pos;
        }
    }
    void ApplyChangedPositionX(float value)
    {
        if (SetAble)
        {
            var pos = IRECT.anchoredPosition;
            pos.x = value;
            IRECT.anchoredPosition = pos;
        }
    }

    /// <summary>
    /// Flushes the selected image before the editor imports a new file into that same object.
    /// </summary>
    void _ChooseImageFileInstead()
    {
        if (SetAble)
        {
            mvi.Flush();
            VisionApp.Editor.ImportAndBuildSetImage(mvi);
        }
    }
    /// <summary>
    /// No SetAble check here; the null-conditional alone guards a non-image selection.
    /// </summary>
    void _VerticalFlip()
    {
        mvi?.SetVerticalFlip();
    }
    void _HorizonFlip()
    {
        mvi?.SetHorizonFlip();

    }

    /// <summary>
    /// Inverse of the Apply methods: sizes are multiplied by 1000 for the boxes and alpha is read
    /// from the image color.
    /// </summary>
    void SyncPanel()
    {
        if (SetAble)
        {
            PositionX.SetValue(IRECT.anchoredPosition.x, true);
            PositionY.SetValue(IRECT.anchoredPosition.y, true);
            SizeX.SetValue(IRECT.sizeDelta.x * 1000, true);
            SizeY.SetValue(IRECT.sizeDelta.y * 1000, true);
            Alpha.SetValue(IMG.color.a, true);
            EulerAngleZ.SetValue(IRECT.localEulerAngles.z, true);
            Color.Color=IMG.color;
        }
    }




}

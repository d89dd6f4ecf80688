using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 从面板拖出图片, 文字预设或形状时跟随鼠标的预览; 放开时隐藏
/// </summary>
public static class DragDropDisplay
{
    static RawImage image;
    static TMP_Text text;

    /// <summary>
    /// Shows the picture at its own size under the pointer, at the given opacity.
    /// </summary>
    public static void SetOn(Texture tex, float alpha)
    {
        Make();
        image.texture = tex;
        image.SetNativeSize();
        Show(image, alpha);
    }

    /// <summary>
    /// Shows a copy of the text, in its font, size and colour, under the pointer.
    /// </summary>
    public static void SetOn(TMP_Text source, float alpha)
    {
        Make();
        text.font = source.font;
        text.fontSize = source.fontSize;
        text.color = source.color;
        text.text = source.text;
        Show(text, alpha);
    }

    public static void SetOff()
    {
        if (image)
        {
            image.gameObject.SetActive(false);
            text.gameObject.SetActive(false);
        }
    }

    static void Show(Graphic graphic, float alpha)
    {
        SetOff();
        graphic.CrossFadeAlpha(alpha, 0, true);
        graphic.transform.position = Input.mousePosition;
        graphic.gameObject.SetActive(true);
    }

    /// <summary>
    /// Makes the preview objects on first use, and again if they were destroyed.
    /// </summary>
    static void Make()
    {
        if (image)
        {
            return;
        }
        image = new GameObject("DragDropDisplay").AddComponent<RawImage>();
        Object.DontDestroyOnLoad(image.gameObject);
        image.gameObject.AddComponent<Follower>();
        text = new GameObject("DragDropDisplay").AddComponent<TextMeshProUGUI>();
        Object.DontDestroyOnLoad(text.gameObject);
        text.gameObject.AddComponent<Follower>();
        SetOff();
    }

    /// <summary>
    /// Keeps the shown preview under the pointer.
    /// </summary>
    sealed class Follower : MonoBehaviour
    {
        void LateUpdate()
        {
            transform.position = Input.mousePosition;
        }
    }
}

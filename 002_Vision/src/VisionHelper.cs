/*
 * Static helpers for the saved data: json conversion through LitJson, copying a VisionLocation to
 * and from a Transform, finding a prefab among the loaded asset bundles, and applying a text
 * preset to a TextMeshPro component. The static constructor registers its exporters before any
 * helper runs, so ToJson writes Unity vectors, quaternions and colours as plain objects of their
 * fields.
 */
using System.IO;
using System.Reflection;
using LitJson;
using TMPro;
using UnityEngine;
using Vision.Module;

/// <summary>
/// 常用的辅助方法
/// </summary>
public static class VisionHelper
{
    /// <summary>
    /// Unity的向量和颜色有返回自身类型的属性, json只写它们的字段 (x, y, z ...)
    /// </summary>
    static VisionHelper()
    {
        ExportFields<Vector2>();
        ExportFields<Vector3>();
        ExportFields<Quaternion>();
        ExportFields<Color>();
    }

    private static void ExportFields<T>()
    {
        JsonMapper.RegisterExporter<T>((value, writer) =>
        {
            writer.WriteObjectStart();
            foreach (var field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                writer.WritePropertyName(field.Name);
                // Every public instance field of these four types is a float, so the cast holds; a
                // Vector3, for example, is written as an object with x, y and z.
                writer.Write((float)field.GetValue(value));
            }
            writer.WriteObjectEnd();
        });
    }

    /// <summary>
    /// 把对象转成json文本
    /// </summary>
    public static string ToJson(object obj)
    {
        return JsonMapper.ToJson(obj);
    }

    /// <summary>
    /// 把json文本读成对象
    /// </summary>
    public static T ToObject<T>(string json)
    {
        return JsonMapper.ToObject<T>(json);
    }

    /// <summary>
    /// 把保存的位置应用到物体上 (相对父物体)
    /// </summary>
    public static void FromData(Transform transform, VisionLocation location)
    {
        // The values are local, so the transform must already have its parent for the saved place
        // to come back.
        transform.localPosition = location.Position;
        transform.localEulerAngles = location.EulerAngles;
        transform.localScale = location.Scale;
    }

    public static VisionLocation CreateData(Transform transform)
    {
        var location = new VisionLocation();
        location.ReadFromTransform(transform);
        return location;
    }

    public static VisionLightInfo CreateData(Light light)
    {
        return new VisionLightInfo() { Color = light.color, Intensity = light.intensity };
    }

    /// <summary>
    /// 在已加载的资源包里找到物体的预制体, 找不到返回null
    /// </summary>
    public static GameObject GetObject(VisionObjectInfo info)
    {
        // Only bundles that are already loaded are searched, and every GameObject asset of a
        // bundle whose name matches is loaded to compare names; the first prefab with the matching
        // name is returned.
        foreach (var bundle in AssetBundle.GetAllLoadedAssetBundles())
        {
            if (bundle.name != info.BundleName)
                continue;
            foreach (var prefab in bundle.LoadAllAssets<GameObject>())
            {
                if (prefab.name == info.AssetName)
                    return prefab;
            }
        }
        return null;
    }

    /// <summary>
    /// 把预设的字体和样式写入文本组件; 间距按字号换算, 没有阴影时关闭底纹
    /// </summary>
    public static void LoadPresetData(TMP_Text text, VisionTextPreset preset)
    {
        var font = preset.Font;
        var style = preset.Style;
        text.font = font.GetFont();
        text.fontSize = font.FontSize;
        text.color = font.FontColor;
        text.alignment = (TextAlignmentOptions)style.Alignment;
        text.fontStyle = (FontStyles)style.FontStyle;
        // Spacing is stored relative to the font size and scaled by 1000; for example, CharSpacing
        // 0.01 at size 20 gives 200.
        text.characterSpacing = style.CharSpacing * font.FontSize * 1000;
        text.lineSpacing = style.LineSpacing * font.FontSize * 1000;
        var mat = text.fontMaterial;
        mat.SetColor("_UnderlayColor", style.ShadowColor);
        mat.SetFloat("_UnderlayOffsetX", style.ColorOffset.x);
        mat.SetFloat("_UnderlayOffsetY", style.ColorOffset.y);
        // Without a shadow, dilate goes to -1, the bottom of the underlay range, and softness goes
        // to 0; with a shadow, ColorSize is shifted down by one, so ColorSize 1 gives dilate 0.
        // Colour and offset are written in both cases.
        mat.SetFloat("_UnderlayDilate", style.HasShadow ? style.ColorSize - 1 : -1);
        mat.SetFloat("_UnderlaySoftness", style.HasShadow ? style.Softness : 0);
    }

    /// <summary>
    /// 去掉文件名的扩展名, 例如 Arial.ttf 变成 Arial
    /// </summary>
    public static string RemoveExtension(string fileName)
    {
        // Passing null removes the extension together with its dot; a.b.ttf becomes a.b, and a
        // name with no extension comes back unchanged.
        return Path.ChangeExtension(fileName, null);
    }
}

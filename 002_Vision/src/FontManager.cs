/*
 * Keeps a static, process-wide registry of fonts keyed by name, plus a separate list of font
 * creation descriptors split by Chinese support. The RegisterFont overloads fill the registry from
 * built-in TMP assets, from Unity Font files (for which a dynamic SDF TMP asset is generated), or
 * from ready VisionFont objects. Lookups go through GetVisionFont. It first redirects an unknown
 * name through NamesFallBack. If the name is still unknown, it returns VisionFont.Default. It
 * calls TryRebuild on the font before returning it. FontNamesOverride only affects the labels
 * returned by GetDisplayName.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.TextCore.LowLevel;

public class FontManager
{
    /// <summary>
    /// Becomes true at the end of Initialize and is never reset here.
    /// </summary>
    public static bool InitFinished { get; internal set; }

    public const string DefaultFontName = "NotoSansCJKsc-Regular";

    /// <summary>
    /// Keys are font names; for VisionFont registrations the key has a .ttf/.ttc/.otf extension
    /// stripped, so "Foo.ttf" is stored as "Foo".
    /// </summary>
    static Dictionary<string, VisionFont> Fonts = new Dictionary<string, VisionFont>();
    /// <summary>
    /// Maps a requested name to a substitute name; consulted only when the requested name is not
    /// itself a key in Fonts.
    /// </summary>
    public static Dictionary<string, string> NamesFallBack = new Dictionary<string, string>();
    /// <summary>
    /// Maps registry names to the labels shown to users; names without an entry are shown as-is.
    /// </summary>
    public static Dictionary<string, string> FontNamesOverride = new Dictionary<string, string>();
    static List<VisionFontCreateInfo> FontCreateCollections = new List<VisionFontCreateInfo>();
    /// <summary>
    /// Dictionary.Add throws on a duplicate key, so a second call throws because the default font
    /// is already present; the default label is only added if no override for it was registered
    /// earlier.
    /// </summary>
    internal static void Initialize()
    {
        Fonts.Add(VisionFont.Default.FontName, VisionFont.Default);

        if (!FontNamesOverride.ContainsKey(DefaultFontName))
        {
            FontNamesOverride.Add(DefaultFontName, "Noto 黑体 简中");
        }
        InitFinished = true;
    }

    /// <summary>
    /// Returns a copy of the descriptor list without Chinese-capable fonts, so callers can modify
    /// the result without touching the registry.
    /// </summary>
    internal static List<VisionFontCreateInfo> GetENFonts()
    {
        var r = new List<VisionFontCreateInfo>(FontCreateCollections);
        r.RemoveAll(f => f.CNSupport);
        return r;
    }
    /// <summary>
    /// Complement of GetENFonts: a copy holding only descriptors with CNSupport set.
    /// </summary>
    internal static List<VisionFontCreateInfo> GetCNFonts()
    {
        var r = new List<VisionFontCreateInfo>(FontCreateCollections);
        return r.FindAll(f => f.CNSupport);
    }

    /// <summary>
    /// Builds the result in two passes over Fonts: all Chinese-capable names first, then the rest,
    /// each group in dictionary enumeration order.
    /// </summary>
    internal static List<string> GetAllFontNames()
    {
        var names = new List<string>();

        var l = new List<VisionFont>(Fonts.Values);
        l.Sort((a, b) => a.CN_Support.CompareTo(b.CN_Support));
        foreach (var font in Fonts)
        {
            if (font.Value.CN_Support)
                names.Add(font.Key);
        }
        foreach (var font in Fonts)
        {
            if (!font.Value.CN_Support)
                names.Add(font.Key);
        }
        Debug.Log(l.Count);
        return names;
    }


    internal static void SortFonts()
    {

    }


    /// <summary>
    /// Fallback-only fonts are not registered, and a name already present is silently kept; the
    /// VisionFont reuses the asset's source font file and the existing TMP asset.
    /// </summary>
    internal static void RegisterFont(BuildInFonts font)
    {
        if (font.IsFallBackFonts) return;

        if (!Fonts.ContainsKey(font.FontName))
        {
            Fonts.Add(font.FontName, new VisionFont(font.FontName, font.CNSupport, font.fontFile.sourceFontFile, font.fontFile));
        }
    }

    /// <summary>
    /// Strips only lowercase extensions, e.g. "Arial.ttf" becomes "Arial", while "Arial.TTF" is
    /// returned unchanged.
    /// </summary>
    private static string GetSysfontName(string fontName)
    {
        if (fontName.EndsWith(".ttf") || fontName.EndsWith(".ttc") || fontName.EndsWith(".otf"))
        {
            return VisionHelper.RemoveExtension(fontName);
        }
        else return fontName;
    }
    /// <summary>
    /// Unlike the other overloads, a duplicate name is logged as an error; the message shows the
    /// unstripped name even though the stripped one was checked.
    /// </summary>
    internal static void RegisterFont(VisionFont font)
    {
        string name = GetSysfontName(font.FontName);
        if (!Fonts.ContainsKey(name))
        {
            Fonts.Add(name, font);
        }
        else
        {
            Debug.LogError(string.Format("font {0} already exist, can not add to system", font.FontName));
        }
    }

    /// <summary>
    /// Duplicates are detected with List.Contains and only produce a warning; the list keeps
    /// registration order.
    /// </summary>
    internal static void RegisterFont(VisionFontCreateInfo fontcreate)
    {
        if (!FontCreateCollections.Contains(fontcreate))
            FontCreateCollections.Add(fontcreate);
        else
            Debug.LogWarning(fontcreate.FontName + " already display.");
    }

    /// <summary>
    /// Skips entries with no font file or marked as fallback; the TMP asset is generated only when
    /// the name is not yet registered.
    /// </summary>
    internal static void RegisterFont(UnityBuildInFonts font)
    {
        if (font.fontFile == null) return;
        if (font.IsFallBackFonts) return;
        if (!Fonts.ContainsKey(font.FontName))
        {
            Fonts.Add(font.FontName, new VisionFont(font.FontName, font.CNSupport, font.fontFile, CreateTMP_FontAsset(font.fontFile, font.CNSupport)));
        }
    }

    /// <summary>
    /// Chinese-capable fonts use a 4096x4096 atlas sampled at 64 pt with padding 8; others use
    /// 1024x1024 at 90 pt with padding 9. Dynamic population adds glyphs to the atlas on demand.
    /// </summary>
    static TMP_FontAsset CreateTMP_FontAsset(Font fontFile, bool cNSupport)
    {
        return TMP_FontAsset.CreateFontAsset(
                                 font: fontFile,
                                 samplingPointSize: cNSupport ? 64 : 90,
                                 atlasPadding: cNSupport ? 8 : 9,
                                 renderMode: GlyphRenderMode.SDFAA,
                                 atlasWidth: cNSupport ? 4096 : 1024,
                                 atlasHeight: cNSupport ? 4096 : 1024,
                                 atlasPopulationMode: AtlasPopulationMode.Dynamic);
    }


    /// <summary>
    /// Example: requesting "X" when only NamesFallBack["X"] = "Y" exists looks up "Y"; if "Y" is
    /// missing too, VisionFont.Default is returned, and the warning is only logged when forcelog is
    /// true.
    /// </summary>
    internal static VisionFont GetVisionFont(string fontName, bool forcelog = false)
    {
        if (!Fonts.ContainsKey(fontName) && NamesFallBack.ContainsKey(fontName))
        {
            fontName = NamesFallBack[fontName];
        }
        if (forcelog && !Fonts.ContainsKey(fontName))
        {
            Debug.LogWarning(string.Format("请求字体{0}没有在库中找到，自动fallback到默认字体", fontName));
        }
        VisionFont rtn = Fonts.ContainsKey(fontName) ? Fonts[fontName] : VisionFont.Default;

        rtn.TryRebuild();
        return rtn;
    }

    /// <summary>
    /// Exact key check only; NamesFallBack is not consulted, so this can be false for a name
    /// GetVisionFont still resolves.
    /// </summary>
    internal static bool HasVisionFont(string fontName)
    {
        return Fonts.ContainsKey(fontName);
    }


    /// <summary>
    /// Falls back to the raw name when no display override exists.
    /// </summary>
    internal static string GetDisplayName(string fontName)
    {
        if (FontNamesOverride.ContainsKey(fontName))
        {
            return FontNamesOverride[fontName];
        }
        else return fontName;
    }
}

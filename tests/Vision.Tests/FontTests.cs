/*
 * Exercises FontManager's registry. A static constructor initializes it once. Asset builds dynamic
 * SDF font assets from fonts under Resources, and Used sizes their atlas through a throwaway text.
 * The tests register fonts of several kinds, then check which names resolve, the order of listed
 * names, and how aliases, display-name overrides and the default answer. They also check that
 * small atlases come back rebuilt and that the font-name label components mirror the text they sit
 * under. FontManager is used only through static members, so each registration stays visible to
 * every later call in the process.
 */
using TMPro;
using UnityEngine;
using UnityEngine.TextCore.LowLevel;
using Xunit;

public class FontTests
{
    /// <summary>
    /// The InitFinished check keeps Initialize from running again when the manager was already
    /// initialized before this class was first used.
    /// </summary>
    static FontTests()
    {
        if (!FontManager.InitFinished)
            FontManager.Initialize();
    }

    // A dynamic font asset's atlas takes its size when a text first uses it.
    static TMP_FontAsset Used(TMP_FontAsset asset)
    {
        // Only the side effect on the asset is wanted. Setting text and font sizes its atlas, and
        // the object is destroyed at once. The asset is returned so calls chain, as in Asset and
        // the width checks of SmallAtlasesAreRebuilt.
        var text = new GameObject("use").AddComponent<TextMeshProUGUI>();
        text.text = "Aa";
        text.font = asset;
        Object.Destroy(text.gameObject);
        return asset;
    }

    static TMP_FontAsset Asset(string font, int size)
    {
        // The size goes to both atlas width and height, 64 is the sampling point size and 5 the
        // padding. So Asset("Fonts/Small", 256) gives a 256 by 256 atlas.
        return Used(TMP_FontAsset.CreateFontAsset(Resources.Load<Font>(font), 64, 5, GlyphRenderMode.SDFAA, size, size));
    }

    [Fact]
    public void FontsRegisterListAndResolve()
    {
        var arial = Resources.Load<Font>("Fonts/Arial");
        FontManager.RegisterFont(new UnityBuildInFonts { FontName = "T_Arial", fontFile = arial });
        // With no font file, HasVisionFont is expected to report this name as absent.
        FontManager.RegisterFont(new UnityBuildInFonts { FontName = "T_NoFile" });
        // It has a file, but being a fallback keeps it out of HasVisionFont.
        FontManager.RegisterFont(new BuildInFonts { FontName = "T_Back", CNSupport = true, IsFallBackFonts = true, fontFile = Asset("Fonts/Back", 1024) });
        var kai = Asset("Fonts/Kai", 1024);
        FontManager.RegisterFont(new BuildInFonts { FontName = "T_Kai", CNSupport = true, fontFile = kai });
        // Registered with a .ttf extension, yet looked up below as plain T_Song. The .otf
        // registration that follows maps to the same name, and the test expects the first one to
        // stay.
        var song = new VisionFont("T_Song.ttf", true, null, Asset("Fonts/Song", 1024));
        FontManager.RegisterFont(song);
        FontManager.RegisterFont(new VisionFont("T_Song.otf"));

        // Fallback and file-less fonts are not offered; the second "T_Song" is refused.
        Assert.False(FontManager.HasVisionFont("T_Back") || FontManager.HasVisionFont("T_NoFile"));
        Assert.Same(song, FontManager.GetVisionFont("T_Song"));
        // The cast turns the VisionFont back into a TMP_FontAsset, and the test expects the very
        // asset handed in at registration.
        Assert.Same(kai, (TMP_FontAsset)FontManager.GetVisionFont("T_Kai"));
        // T_Arial was given a Unity Font, not a TMP asset, so its TMPFont is built from that file,
        // as sourceFontFile shows.
        Assert.Same(arial, FontManager.GetVisionFont("T_Arial").TMPFont.sourceFontFile);

        // Chinese-capable fonts come first, though T_Arial was registered before them.
        var names = FontManager.GetAllFontNames();
        Assert.True(names.IndexOf(FontManager.DefaultFontName) < names.IndexOf("T_Arial"));
        Assert.True(names.IndexOf("T_Song") < names.IndexOf("T_Arial"));

        // Aliases, then the default for unknown names; the default is never rebuilt.
        FontManager.NamesFallBack["T_宋体"] = "T_Song";
        Assert.Same(song, FontManager.GetVisionFont("T_宋体"));
        // The default's asset is captured before the unknown-name lookup, so the same-instance
        // check after it shows the lookup left it in place.
        var defaultAsset = VisionFont.Default.TMPFont;
        Assert.Same(VisionFont.Default, FontManager.GetVisionFont("T_Missing", true));
        Assert.Same(defaultAsset, VisionFont.Default.TMPFont);

        Assert.Equal("Noto 黑体 简中", VisionFont.Default.DisplayName);
        // The override changes only the display name, and lookups still go by T_Kai. A name with
        // no override displays as itself, as T_Arial shows.
        FontManager.FontNamesOverride["T_Kai"] = "楷体";
        Assert.Equal("楷体", FontManager.GetVisionFont("T_Kai").DisplayName);
        Assert.Equal("T_Arial", FontManager.GetDisplayName("T_Arial"));

        // The bool picks the list: true puts the entry among GetCNFonts, false among GetENFonts.
        // The assertions expect the two lists not to share entries.
        var hei = new VisionFontCreateInfo("T_Hei", true);
        var roboto = new VisionFontCreateInfo("T_Roboto", false);
        FontManager.RegisterFont(roboto);
        FontManager.RegisterFont(hei);
        // Registering the same object twice must leave a single entry, which FindAll counts by
        // reference.
        FontManager.RegisterFont(hei);
        Assert.Single(FontManager.GetCNFonts().FindAll(f => f == hei));
        Assert.DoesNotContain(roboto, FontManager.GetCNFonts());
        Assert.Contains(roboto, FontManager.GetENFonts());
        Assert.DoesNotContain(hei, FontManager.GetENFonts());
    }

    [Fact]
    public void SmallAtlasesAreRebuilt()
    {
        var file = Resources.Load<Font>("Fonts/Small");
        var small = Asset("Fonts/Small", 256);
        FontManager.RegisterFont(new VisionFont("T_Small", false, file, small));
        FontManager.RegisterFont(new VisionFont("T_SmallCN", true, file));

        // T_Small arrived with a 256-wide atlas. The lookup is expected to return a different
        // asset, named after the font, with an 800-wide atlas.
        var en = FontManager.GetVisionFont("T_Small").TMPFont;
        Assert.NotSame(small, en);
        Assert.Equal("T_Small", en.name);
        Assert.Equal(800, Used(en).atlasTexture.width);
        // The CN font made from the same file with no asset gets a 2048-wide atlas instead.
        Assert.Equal(2048, Used(FontManager.GetVisionFont("T_SmallCN").TMPFont).atlasTexture.width);
        // A second lookup returns the rebuilt asset itself, so rebuilding happens only once per
        // font.
        Assert.Same(en, FontManager.GetVisionFont("T_Small").TMPFont);
    }

    [Fact]
    public void FontNameLabelShowsTheDisplayNameOfTheFollowedFont()
    {
        FontManager.RegisterFont(new VisionFont("T_Label", true, null, Asset("Fonts/Label", 1024)));
        FontManager.FontNamesOverride["T_Label"] = "标签体";
        // follow is the parent text whose string both label components read. One writes to a
        // TextMeshProUGUI and also takes the font, the other writes to a UGUI Text.
        var follow = new GameObject("font").AddComponent<TextMeshProUGUI>();
        var label = new GameObject("label");
        label.transform.SetParent(follow.transform);
        var shown = label.AddComponent<TextMeshProUGUI>();
        label.AddComponent<FontNameLabel>();
        var plain = new GameObject("plain");
        plain.transform.SetParent(follow.transform);
        var plainShown = plain.AddComponent<UnityEngine.UI.Text>();
        plain.AddComponent<FontNameLabelDisplay>();

        follow.text = "T_Label";
        // The labels are given frames to pick up the parent's new text before their results are
        // read.
        EngineLoop.RunFrames(3);
        Assert.Equal("标签体", shown.text);
        Assert.Same(FontManager.GetVisionFont("T_Label").TMPFont, shown.font);
        Assert.Equal("标签体", plainShown.text);
        Object.Destroy(follow.gameObject);
    }
}

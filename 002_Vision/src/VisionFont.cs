/*
 * Wraps a Unity font and an optional TextMeshPro font asset, converting implicitly to that asset.
 * The static Default loads once from Resources; TryRebuild regenerates a missing or undersized
 * asset through rebuildTmpFont.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class VisionFont
{
    public readonly string FontName;
    public readonly bool CN_Support;
    public readonly UnityEngine.Font UnityFont;
    public static readonly VisionFont Default;

    public string DisplayName
    {
        get
        {
            return FontManager.GetDisplayName(FontName);
        }
    }

    public TMP_FontAsset TMPFont { get; private set; }

    public VisionFont(string fontName, bool cn_Support = false, UnityEngine.Font f = null, TMP_FontAsset tf = null)
    {
        FontName = fontName;
        CN_Support = cn_Support;
        UnityFont = f;
        TMPFont = tf;
        // Unity's bool conversion treats a destroyed asset as missing, so only a live asset is
        // renamed.
        if (TMPFont)
        {
            TMPFont.name = fontName;
        }
    }

    static VisionFont()
    {
        //Unity TMP
        Default = new VisionFont("NotoSansCJKsc-Regular", true, Resources.Load<UnityEngine.Font>("Fonts/Starnd/NotoSansCJKsc-Regular"), Resources.Load<TMP_FontAsset>("Fonts/System/ali_HuiPu_Ascii++"));

    }

    public static implicit operator TMP_FontAsset(VisionFont font)
    {
        return font.TMPFont;
    }

    internal void TryRebuild()
    {
        if (this.FontName.Equals("NotoSansCJKsc-Regular"))
        {
            return;
        }
        if (this == Default)
        {
            return;
        }
        // A rebuild happens when there is no live asset or the atlas is narrower than 512 pixels;
        // a width of 256 rebuilds, 512 does not.
        var tf = this.TMPFont;

        if (!tf)
        {
            rebuildTmpFont();
            return;
        }

        //è¿™æ˜¯ä¸ªç»éªŒ, 512å·²ç»èƒ½æ¸²æŸ“å‡ºè¿˜æˆ‘çœ‹å¾—è¿‡åŽ»çš„å­—
        if (tf.atlasTexture.width < 512)
        {
            rebuildTmpFont();
            return;
        }
    }

    private void rebuildTmpFont()
    {
        // Take the name before replacing the asset, so the rebuilt one keeps it.
        var name = this.TMPFont ? this.TMPFont.name : this.FontName;
        // Chinese-capable fonts get a 2048 by 4048 atlas, others 800 by 600; both sample at 64
        // with padding 5.
        if (CN_Support)
            TMPFont = TMP_FontAsset.CreateFontAsset(this.UnityFont, 64, 5, UnityEngine.TextCore.LowLevel.GlyphRenderMode.SDFAA_HINTED, 2048, 4048);
        else
            TMPFont = TMP_FontAsset.CreateFontAsset(this.UnityFont, 64, 5, UnityEngine.TextCore.LowLevel.GlyphRenderMode.SDFAA_HINTED, 800, 600);

        TMPFont.name = name;
    }
}

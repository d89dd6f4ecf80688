// Stands in for the Unity engine: TextMesh Pro's TMPro.TMP_FontAsset. A dynamic asset's atlas
// starts at 0x0 and grows to its full size when the first glyph is added (when a text using it gets
// a visible character).
using UnityEngine;
using UnityEngine.TextCore.LowLevel;

namespace TMPro
{
    public class TMP_FontAsset : TMP_Asset
    {
        private int atlasWidth;
        private int atlasHeight;

        public Font sourceFontFile { get; private set; }

        public Texture2D atlasTexture { get; private set; }

        public AtlasPopulationMode atlasPopulationMode { get; set; }

        public Material material { get; set; }

        // Returns null when there is no font to read glyphs from.
        public static TMP_FontAsset CreateFontAsset(Font font, int samplingPointSize, int atlasPadding,
            GlyphRenderMode renderMode, int atlasWidth, int atlasHeight,
            AtlasPopulationMode atlasPopulationMode = AtlasPopulationMode.Dynamic, bool enableMultiAtlasSupport = true)
        {
            if (!font)
            {
                return null;
            }
            var asset = new TMP_FontAsset();
            asset.name = font.name;
            asset.sourceFontFile = font;
            asset.atlasPopulationMode = atlasPopulationMode;
            asset.atlasWidth = atlasWidth;
            asset.atlasHeight = atlasHeight;
            asset.atlasTexture = new Texture2D(0, 0);
            asset.material = new Material(Shader.Find("TextMeshPro/Distance Field"));
            return asset;
        }

        internal void AddGlyphs(string text)
        {
            if (atlasTexture == null || atlasTexture.width > 0 || atlasPopulationMode != AtlasPopulationMode.Dynamic)
            {
                return;
            }
            foreach (char c in text)
            {
                if (!char.IsWhiteSpace(c))
                {
                    atlasTexture = new Texture2D(atlasWidth, atlasHeight);
                    return;
                }
            }
        }
    }
}

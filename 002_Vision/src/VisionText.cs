using TMPro;

namespace Vision.Module
{
    /// <summary>
    /// 文本元素的保存数据; Deploy 写入TMP组件, ReadFrom 从TMP组件读回
    /// </summary>
    public class VisionText : VisionItem
    {
        public VisionFontInfo Font { get; set; }
        public VisionTextStyle Style { get; set; }
        public string PlainText { get; set; }
        /// <summary>
        /// The text as typed into the input field, rich-text tags included.
        /// </summary>
        public string TagText { get; set; }
        public float InputWidth { get; set; }

        public VisionText()
        {
            GenerateUid("text_");
            Font = new VisionFontInfo();
            Style = new VisionTextStyle();
        }

        public void Deploy(TMP_Text text)
        {
            VisionHelper.LoadPresetData(text, new VisionTextPreset() { Font = Font, Style = Style });
        }

        /// <summary>
        /// Spacing is read back relative to the font size (the panel's unit), and the shadow from
        /// the text's underlay material values; HasShadow is left as it is.
        /// </summary>
        public void ReadFrom(TMP_Text text)
        {
            PlainText = TagText = text.text;
            Font.FontName = text.font.name;
            Font.FontSize = text.fontSize;
            Font.FontColor = text.color;
            Style.Alignment = (int)text.alignment;
            Style.FontStyle = (int)text.fontStyle;
            Style.CharSpacing = text.characterSpacing / text.fontSize / 1000;
            Style.LineSpacing = text.lineSpacing / text.fontSize / 1000;
            var mat = text.fontMaterial;
            Style.ShadowColor = mat.GetColor("_UnderlayColor");
            Style.ColorOffset = new UnityEngine.Vector2(mat.GetFloat("_UnderlayOffsetX"), mat.GetFloat("_UnderlayOffsetY"));
            Style.ColorSize = mat.GetFloat("_UnderlayDilate") + 1;
            Style.Softness = mat.GetFloat("_UnderlaySoftness");
        }
    }
}

/*
 * Checks that project data keeps its values through three conversions. A whole project is written
 * to JSON by VisionHelper and read back with LitJson's JsonMapper. A VisionText is deployed to a
 * TextMeshPro component and read from it again. An SVG shape module is rendered to SVG XML text.
 */
using LitJson;
using TMPro;
using UnityEngine;
using Vision.Module;
using Xunit;

public class ProjectDataTests
{
    static readonly Color Red = new Color(1, 0, 0, 1);

    [Fact]
    public void ProjectJsonRoundTripKeepsGroupsAndItems()
    {
        var text = new VisionText { PlainText = "hi" };
        text.location.Position = new Vector3(1, 2, 3);
        var shape = new VisionShape(new SVGModule { Width = 240, Height = 160, Type = "SvgShape_Star", Style = new StrokeStyle { color = Red } });
        var image = new VisionImage { ImageCRC = "c1", SizeDelta = new Vector2(0.5f, 0.25f) };
        var group = new VisionGroup { Canvas = new VisionCanvas { Locked = true }, Texts = { text }, Shapes = { shape }, Images = { image } };

        var back = JsonMapper.ToObject<VisionProject>(VisionHelper.ToJson(new VisionProject { Data = new[] { group } })).Data[0];

        Assert.True(back.Canvas.Locked);
        Assert.Equal(text.uid, back.Texts[0].uid);
        Assert.Equal(new Vector3(1, 2, 3), back.Texts[0].location.Position);
        // Scale was never set, so the default of one has to come back from the JSON.
        Assert.Equal(Vector3.one, back.Texts[0].location.Scale);
        // The shape's Size is taken from its module's Width and Height, 240 and 160, with zero
        // depth.
        Assert.Equal(new Vector3(240, 160, 0), back.Shapes[0].Size);
        Assert.Equal(Red, back.Shapes[0].svgModule.Style.color);
        Assert.Equal(new Vector2(0.5f, 0.25f), back.Images[0].SizeDelta);
    }

    [Fact]
    public void TextStyleSurvivesDeployAndReadFrom()
    {
        var text = new VisionText();
        text.Font.FontSize = 0.2f;
        text.Style.CharSpacing = 0.01f;
        text.Style.HasShadow = true;
        text.Style.ColorSize = 1.5f;
        var tmp = new GameObject().AddComponent<TextMeshProUGUI>();
        text.Deploy(tmp);
        // Character spacing is stored relative to font size: 0.01 × 0.2 × 1000 gives the expected
        // 2.
        Assert.Equal(2f, tmp.characterSpacing, 3);
        // The expected numbers fit dilate = ColorSize − 1: 1.5 gives 0.5, and ReadFrom turns it
        // back into 1.5.
        Assert.Equal(0.5f, tmp.fontMaterial.GetFloat("_UnderlayDilate"), 3);

        var read = new VisionText();
        read.ReadFrom(tmp);
        Assert.Equal(0.01f, read.Style.CharSpacing, 4);
        Assert.Equal(1.5f, read.Style.ColorSize, 4);
        Assert.Equal(FontManager.DefaultFontName, read.Font.FontName);

        text.Style.HasShadow = false;
        text.Deploy(tmp);
        read.ReadFrom(tmp);
        // After the shadow is turned off and the text is deployed again, reading gives a ColorSize
        // of zero, not the 1.5 still held in text.Style.
        Assert.Equal(0f, read.Style.ColorSize);
    }

    [Fact]
    public void SvgXmlCarriesTypeSizeAndStyle()
    {
        var style = new StrokeStyle { color = Red, fill = new Color(0, 0, 1, 1), LineJoin = SvgStrokeLineJoin.bevel, Opacity = 1, Width = 2 };
        var xml = SvgUtil.ToSVGXML(new SVGModule { Type = "SvgShape_Triangle", Width = 24, Height = 16, Style = style });
        Assert.Contains("width=\"24\" height=\"16\"", xml);
        // The points are inset by half the stroke width (1): apex at 24 / 2 = 12 with y = 1, and
        // base at y = 16 − 1 = 15 with x from 1 to 23.
        Assert.Contains("points=\"12,1 23,15 1,15\"", xml);
        Assert.Contains("stroke=\"#ff0000\" stroke-opacity=\"1\" stroke-width=\"2\" stroke-linejoin=\"bevel\" fill=\"#0000ff\" fill-opacity=\"1\"", xml);
    }
}

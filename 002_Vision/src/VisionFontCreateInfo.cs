/// <summary>
/// Describes a font that can be created later, listed apart by whether it can show Chinese.
/// </summary>
public class VisionFontCreateInfo
{
    public string FontName { get; private set; }
    public bool CNSupport { get; private set; }

    public VisionFontCreateInfo(string fontName, bool cnSupport)
    {
        FontName = fontName;
        CNSupport = cnSupport;
    }
}

/*
 * Pairs font information with a text style.
 */
using Vision.Module;

public class VisionTextPreset 
{
    public VisionFontInfo Font { get; set; }
    public VisionTextStyle Style { get; set; }
}

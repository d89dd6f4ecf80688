// Stands in for the Unity engine: TextMesh Pro's TMPro.FontStyles.
using System;

namespace TMPro
{
    [Flags]
    public enum FontStyles
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        Underline = 4
    }
}

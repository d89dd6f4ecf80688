using System;

/// <summary>
/// An entry of the editor menu.
/// </summary>
[Serializable]
public class VisionMenuItem
{
    public MenuItemType type { get; set; }
}

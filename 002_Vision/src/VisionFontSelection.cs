using System;
using UnityEngine;

/// <summary>
/// The font list that pops up under a font button; the font chosen in it goes to the caller.
/// </summary>
public static class VisionFontSelection
{
    private static Vector3 position;
    private static Action<VisionFont> onSelect;

    /// <summary>
    /// Opens the list at the position; the choice made in it is handed to onSelect.
    /// </summary>
    public static void SetOn(Vector3 at, Action<VisionFont> onSelected)
    {
        position = at;
        onSelect = onSelected;
    }
}

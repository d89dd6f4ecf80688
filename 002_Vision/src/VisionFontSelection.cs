using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The font list that pops up under a font button; the font chosen in it goes to the caller.
/// </summary>
public static class VisionFontSelection
{
    private static GameObject list;
    private static Action<VisionFont> onSelect;

    /// <summary>
    /// Builds the hidden list: a button for each registered font, Chinese-capable fonts first,
    /// named after the font and labelled with its display name.
    /// </summary>
    public static void Init()
    {
        list = new GameObject("VisionFontSelection");
        UnityEngine.Object.DontDestroyOnLoad(list);
        foreach (string fontName in FontManager.GetAllFontNames())
        {
            var item = new GameObject(fontName);
            item.transform.SetParent(list.transform);
            item.AddComponent<Button>().onClick.AddListener(() => Select(fontName));
            var label = new GameObject("Label").AddComponent<Text>();
            label.transform.SetParent(item.transform);
            label.text = FontManager.GetDisplayName(fontName);
        }
        list.SetActive(false);
    }

    /// <summary>
    /// Opens the list at the position; the choice made in it is handed to onSelect.
    /// </summary>
    public static void SetOn(Vector3 at, Action<VisionFont> onSelected)
    {
        list.transform.position = at;
        onSelect = onSelected;
        list.SetActive(true);
    }

    /// <summary>
    /// Closes the list and hands the chosen font to the caller.
    /// </summary>
    private static void Select(string fontName)
    {
        list.SetActive(false);
        onSelect(FontManager.GetVisionFont(fontName));
    }
}

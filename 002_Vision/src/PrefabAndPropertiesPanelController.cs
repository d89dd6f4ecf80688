using System;
using UnityEngine;
using Vision.Module;

/// <summary>
/// Switches the editor's side area with the selection: the properties panel that fits what is
/// selected (one image, text or shape, several texts, or a mix), or the prefab palettes when no
/// panel fits.
/// </summary>
public class PrefabAndPropertiesPanelController : MonoBehaviour
{
    public static PrefabAndPropertiesPanelController instance { get; private set; }

    public GameObject prefabPanels, propertiesPanels;
    public GameObject imagePanel, textPanel, shapePanel, textsPanel, mixedPanel;

    private void Awake()
    {
        instance = this;
    }

    public void OnSelectItem(MonoVisionItem item)
    {
        OnSelectItems(item ? new[] { item } : new MonoVisionItem[0]);
    }

    /// <summary>
    /// Every properties panel is hidden first, so the one shown hears that it became visible and
    /// reads the new selection.
    /// </summary>
    public void OnSelectItems(MonoVisionItem[] items)
    {
        GameObject fit = Fit(items);
        foreach (GameObject panel in new[] { imagePanel, textPanel, shapePanel, textsPanel, mixedPanel })
        {
            panel.SetActive(false);
        }
        if (fit)
        {
            fit.SetActive(true);
        }
        propertiesPanels.SetActive(fit);
        prefabPanels.SetActive(!fit);
    }

    private GameObject Fit(MonoVisionItem[] items)
    {
        if (items.Length > 1)
        {
            return Array.TrueForAll(items, item => item is MonoVisionText) ? textsPanel : mixedPanel;
        }
        if (items.Length == 0)
        {
            return null;
        }
        return items[0] is MonoVisionImage ? imagePanel : items[0] is MonoVisionText ? textPanel : items[0] is MonoVisionSVG ? shapePanel : null;
    }
}

using UnityEngine;
using Vision.Module;

/// <summary>
/// Switches the editor's side area with the selection: the properties panels while something is
/// selected, the prefab palettes while nothing is.
/// </summary>
public class PrefabAndPropertiesPanelController : MonoBehaviour
{
    public static PrefabAndPropertiesPanelController instance { get; private set; }

    [SerializeField] private GameObject prefabPanels;
    [SerializeField] private GameObject propertiesPanels;

    private void Awake()
    {
        instance = this;
    }

    public void OnSelectItem(MonoVisionItem item)
    {
        OnSelectItems(item ? new[] { item } : new MonoVisionItem[0]);
    }

    public void OnSelectItems(MonoVisionItem[] items)
    {
        propertiesPanels.SetActive(items.Length > 0);
        prefabPanels.SetActive(items.Length == 0);
    }
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The toggles under this object, at most one of them on; they are named by their objects'
/// names, such as "bold" or "alignLeft".
/// </summary>
public class CustomToggleGroup : MonoBehaviour
{
    public UnityToggleEvent OnToggleChanged { get; } = new UnityToggleEvent();

    /// <summary>
    /// The toggle that is on, or null when none is.
    /// </summary>
    public Toggle ActiveToggle => System.Array.Find(GetComponentsInChildren<Toggle>(), t => t.isOn);

    public void SetAllTogglesOff()
    {
        foreach (Toggle toggle in GetComponentsInChildren<Toggle>())
        {
            toggle.isOn = false;
        }
    }

    /// <summary>
    /// Turns on the toggle of that name and the others off, and raises OnToggleChanged.
    /// </summary>
    public void SetOnToggle(string toggleName)
    {
        Toggle on = null;
        foreach (Toggle toggle in GetComponentsInChildren<Toggle>())
        {
            toggle.isOn = toggle.name == toggleName;
            on = toggle.isOn ? toggle : on;
        }
        OnToggleChanged.Invoke(on);
    }
}

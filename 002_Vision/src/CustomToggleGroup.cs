using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The toggles under this object, at most one of them on; they are named by their objects'
/// names, such as "bold" or "alignLeft".
/// </summary>
public class CustomToggleGroup : MonoBehaviour
{
    /// <summary>
    /// Set while the group itself turns its toggles, so their events are not taken as clicks.
    /// </summary>
    private bool setting;

    public UnityToggleEvent OnToggleChanged { get; } = new UnityToggleEvent();

    /// <summary>
    /// A toggle clicked on turns the others off; a click either way raises OnToggleChanged.
    /// </summary>
    private void Start()
    {
        foreach (Toggle toggle in GetComponentsInChildren<Toggle>())
        {
            toggle.onValueChanged.AddListener(on =>
            {
                if (setting)
                    return;
                if (on)
                    SetOnToggle(toggle.name);
                else
                    OnToggleChanged.Invoke(null);
            });
        }
    }

    /// <summary>
    /// The toggle that is on, or null when none is.
    /// </summary>
    public Toggle ActiveToggle => System.Array.Find(GetComponentsInChildren<Toggle>(), t => t.isOn);

    public void SetAllTogglesOff()
    {
        SetOnToggle(null);
    }

    /// <summary>
    /// Turns on the toggle of that name and the others off, and raises OnToggleChanged.
    /// </summary>
    public void SetOnToggle(string toggleName)
    {
        Toggle on = null;
        setting = true;
        foreach (Toggle toggle in GetComponentsInChildren<Toggle>())
        {
            toggle.isOn = toggle.name == toggleName;
            on = toggle.isOn ? toggle : on;
        }
        setting = false;
        OnToggleChanged.Invoke(on);
    }
}

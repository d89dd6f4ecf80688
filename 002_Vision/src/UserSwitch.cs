using UnityEngine;

/// <summary>
/// An on/off switch; turning it over raises OnValueChanged, setting the state it has raises
/// nothing.
/// </summary>
public class UserSwitch : MonoBehaviour
{
    private bool isOn;

    public UnityBoolEvent OnValueChanged { get; } = new UnityBoolEvent();

    public bool IsOn
    {
        get => isOn;
        set
        {
            if (isOn == value)
                return;
            isOn = value;
            OnValueChanged.Invoke(value);
        }
    }
}

using UnityEngine;

/// <summary>
/// An on/off switch; turning it raises OnValueChanged.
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
            isOn = value;
            OnValueChanged.Invoke(value);
        }
    }
}

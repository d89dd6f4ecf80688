using UnityEngine;

/// <summary>
/// A number field of a properties panel.
/// </summary>
public class NumberBox : MonoBehaviour
{
    public UnityFloatEvent OnValueChanged { get; } = new UnityFloatEvent();

    public float Value { get; protected set; }

    /// <summary>
    /// Fills the box; with notify the change is raised as if typed, without it only shown.
    /// </summary>
    public virtual void SetValue(float value, bool notify)
    {
        Value = value;
        if (notify)
        {
            OnValueChanged.Invoke(value);
        }
    }
}

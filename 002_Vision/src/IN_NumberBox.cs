using UnityEngine;

/// <summary>
/// A number box that keeps its value inside a range.
/// </summary>
public class IN_NumberBox : NumberBox
{
    private float min = float.MinValue;
    private float max = float.MaxValue;

    /// <summary>
    /// Sets the range and brings the value shown into it, without raising OnValueChanged.
    /// </summary>
    public void SetRange(float min, float max)
    {
        this.min = min;
        this.max = max;
        Value = Mathf.Clamp(Value, min, max);
    }

    public override void SetValue(float value, bool notify)
    {
        base.SetValue(Mathf.Clamp(value, min, max), notify);
    }
}

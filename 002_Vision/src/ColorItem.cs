using UnityEngine;

/// <summary>
/// A colour swatch of a properties panel; a new colour raises OnValueChanged.
/// </summary>
public class ColorItem : MonoBehaviour
{
    private Color color;

    public UnityColorEvent OnValueChanged { get; } = new UnityColorEvent();

    public Color Color
    {
        get => color;
        set
        {
            color = value;
            OnValueChanged.Invoke(value);
        }
    }
}

using UnityEngine;

/// <summary>
/// A colour swatch of a properties panel; only a new colour raises OnValueChanged, so a panel that
/// gives back the colour it was told of does not loop.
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
            if (color.Equals(value))
                return;
            color = value;
            OnValueChanged.Invoke(value);
        }
    }
}

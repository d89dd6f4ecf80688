using System;

/// <summary>
/// A value kept under a name in VisionApp.Para, such as a prefab; it is made on first use, and
/// made again once a scene change has destroyed it.
/// </summary>
public class ParaValue
{
    private readonly Func<object> make;
    private object value;

    public ParaValue(Func<object> make)
    {
        this.make = make;
    }

    public T To<T>()
    {
        if (value == null || value is UnityEngine.Object o && o == null)
        {
            value = make();
        }
        return (T)value;
    }
}

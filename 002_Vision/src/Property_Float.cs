/*
 * Float property that spawns a NumberBox under a parent. Edits in the box call SetValue, which
 * stores the number and raises OnValueChanged only when the number differs from the stored value.
 */
using System;
using UnityEngine;
using Vision.Module;

public class Property_Float : IProperty<float>
{
    public float value { get;
        set;
    }

    public Action<float> OnValueChanged { get; set; }
    /// <summary>
    /// Fixed height that panel layout subtracts per row.
    /// </summary>
    public int Height { get => 25; }
    public int Location { get; set; }
    public string PropertyType { get => "float"; }

    public void Create(RectTransform parent)
    {
       // The editor comes from a prefab registered under "_float_drawer". The editor's changes
       // come back through OnNumberBoxValueChanged.
       var panel =  UnityEngine.Object.Instantiate(VisionApp.Para["_float_drawer"].To<NumberBox>(), parent);
        panel.SetValue(value,true);
        panel.OnValueChanged.AddListener(OnNumberBoxValueChanged);
    }

    void OnNumberBoxValueChanged(float arg0) {
        SetValue(arg0);
    }
    public void SetValue(float value) {
        if (!this.value.Equals(value))
        {
            this.value = value;
            OnValueChanged.Invoke(value);
        }
    }
}

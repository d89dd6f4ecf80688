/*
 * Applies one value at a time to all items of a multi-selection: each number box runs its setter
 * through ForEachSelectedItem, which returns unless two or more items are selected. Offset boxes
 * add their value to each item's current position, while width, height, alpha and angle overwrite
 * the item's value. Whenever the panel is shown, SyncPanel resets offsets and angle to zero and
 * alpha to one.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Vision.Module;

public class MixedPropertiesPanel : EditorPanel<MixedPropertiesPanel>
{
    public NumberBox offsetX, offsetY;
    public NumberBox width, height;
    public NumberBox Alpha;
    public NumberBox AngleZ;

    private void Start()
    {
        offsetX.OnValueChanged.AddListener(value => SetOffsetX(value));
        offsetY.OnValueChanged.AddListener(value => SetOffsetY(value));
        width.OnValueChanged.AddListener(value => SetSizeX(value));
        height.OnValueChanged.AddListener(value => SetSizeY(value));

        Alpha.OnValueChanged.AddListener(value => SetAlphaMultiple(value));
        AngleZ.OnValueChanged.AddListener(value => SetAngleZOfAll(value));

        OnVisibleChanged.AddListener(SyncPanel);
        SyncPanel(true);
    }

    void SyncPanel(bool visible = true)
    {
        if (!visible) return;
        offsetX.SetValue(0f, true);
        offsetY.SetValue(0f, true);
        Alpha.SetValue(1f, false);
        AngleZ.SetValue(0f, false);

    }
    void ForEachSelectedItem(Action<MonoVisionItem> method)
    {
        // With one item or none selected, nothing changes.
        if (VisionApp.Editor.Data.SelectedItems.Count < 2 || VisionApp.Editor?.Data?.SelectedItems == null) return;
        foreach (MonoVisionItem mvi in VisionApp.Editor.Data.SelectedItems)
        {
            method?.Invoke(mvi);
        }
    }
    private void SetAngleZOfAll(float value)
    {
        ForEachSelectedItem(mvi =>
        {
            if (!mvi) return;
            var e = mvi.transform.localEulerAngles;
            e.z = value;
            mvi.transform.localEulerAngles = e;
        });
    }

    private void SetAlphaMultiple(float value)
    {
        ForEachSelectedItem(mvi =>
        {
            if (!mvi) return;
            // Text items get their color alpha replaced; images fade instantly through
            // CrossFadeAlpha with zero duration, ignoring time scale; other item kinds are
            // unchanged.
            if (mvi is MonoVisionText)
            {
                MonoVisionText mvt = mvi as MonoVisionText;
                var e = mvt.txtComponent.color;
                e.a = value;
                mvt.txtComponent.color = e;
            }
            if (mvi is MonoVisionImage)
            {
                (mvi as MonoVisionImage).RawImage.CrossFadeAlpha(value, 0, true);
            }
        });
    }
    private void SetSizeY(float value)
    {
        ForEachSelectedItem(mvi =>
        {
            // Written to sizeDelta as is, without the 1000 factor ImagePropertiesPanel uses.
            var delta = mvi.Rect.sizeDelta;
            delta.y = value;
            mvi.Rect.sizeDelta = delta;
        });
    }

    private void SetSizeX(float value)
    {
        ForEachSelectedItem(mvi =>
        {

            var delta = mvi.Rect.sizeDelta;
            delta.x = value;
            mvi.Rect.sizeDelta = delta;
        });
    }



    private void SetOffsetY(float value)
    {
        ForEachSelectedItem(mvi =>
        {
            // Each change adds the whole box value again: moving the box from 0 to 10 and then to
            // 15 shifts items by 25, not 15.
            mvi.Rect.anchoredPosition += Vector2.up * value;
        });
    }

    private void SetOffsetX(float value)
    {
        ForEachSelectedItem(mvi =>
        {
            mvi.Rect.anchoredPosition += Vector2.right * value;
        });
    }
}

/*
 * Scales the selection from pointer drags. For several items, the press parents them all under the
 * editor's fake rectangle. While the button is held, each item's size, anchored position and, for
 * text, font size are scaled by one ratio. The release restores the original parent, and all of
 * this sits inside one history record. For a single item, the press point, the current point and
 * the active handle axis go to the item's own ForceSizeScale. The hold step reads state that the
 * press step stores, so the steps depend on that order.
 */
using System.Collections.Generic;
using UnityEngine;
using Vision.Editor;
using Vision.Module;

public class ResizeTool : HandleTools
{
    Vector2 rectPoint;
    Vector3 endpoint;
    MonoVisionItem mvi;
    Vector3 from;
    MonoVisionItem[] SelectDatas;
    /// <summary>
    /// Per-item size, anchored position and font size, captured right after reparenting and used as
    /// the fixed base for every ratio.
    /// </summary>
    Dictionary<MonoVisionItem, RectData> Datas;

    /// <summary>
    /// The fake rectangle's size at press, scaled by the same ratio as the items.
    /// </summary>
    Vector2 fakeRectangleSize;
    public void Run()
    {
        if (VisionApp.Selecter.IsMultipleSelected)
        {
            ActionForMultipleSelection();
        }
        else
        {
            ActionForSingleSelection();
        }
    }

    private void ActionForMultipleSelection()
    {
        if (UserInputUtility.GetDown(0))
        {
            SelectDatas = VisionApp.Editor.Data.SelectedItems.ToArray();
            Datas = new Dictionary<MonoVisionItem, RectData>();

            ////recording recorded state
            VisionApp.History.BeginRecord();
            VisionApp.History.BeginRecordTransform(VisionEditorUtility.Editor.Data.MultipleSelectFakeRectangle, null, -1);
            ///record fake rectangle size
            fakeRectangleSize = VisionEditorUtility.Editor.Data.MultipleSelectFakeRectangle.sizeDelta;

            for (int i = 0; i < SelectDatas.Length; i++)
            {
                // Recording happens before SetParent, so history captures each transform as it was
                // under its original parent.
                RecordValue(SelectDatas[i]);

                // SetParent keeps world placement, so items do not jump. Their anchoredPosition is
                // now relative to the rectangle, which lets a plain multiply spread them about it.
                SelectDatas[i].transform.SetParent(VisionEditorUtility.Editor.Data.MultipleSelectFakeRectangle);
                Datas.Add(SelectDatas[i], RectData.FromTransform(SelectDatas[i].transform));
            }




            downPoint = VisionEditorUtility.Caster.HitPoint;
            isRecording = true;

            // Vector from the rectangle to the press point; the drag ratio is measured along it.
            from = downPoint - VisionEditorUtility.Editor.Data.MultipleSelectFakeRectangle.position;
        }

        if (UserInputUtility.Get(0))
        {
            Vector3 to = VisionEditorUtility.Caster.HitPoint;
            // Projects the current offset onto the press direction and divides by the press
            // distance. Example: from (2,0,0) and a current offset of (3,1,0) give 3 / 2 = 1.5;
            // sideways motion adds nothing.
            float ratio = Vector3.Dot(to -
                VisionEditorUtility.Editor.Data.MultipleSelectFakeRectangle.position                
                , from.normalized) / from.magnitude;
            // Dragging back across the rectangle makes the ratio zero or negative; the clamp holds
            // it at 0.01 or more so sizes never flip, and at 1000 or less.
            ratio = Mathf.Clamp(ratio, 0.01f, 1000);
            foreach (KeyValuePair<MonoVisionItem, RectData> pair in Datas)
            {
                ApplyDatasWith(pair.Key, pair.Value, ratio);
            }

            VisionEditorUtility.Editor.Data.MultipleSelectFakeRectangle.sizeDelta = fakeRectangleSize * ratio;
        }

        if (UserInputUtility.GetUp(0))
        {
            if (isRecording)
            {
                Transform pt = VisionEditorUtility.Editor.Data.MultipleSelectFakeRectangle.parent;
                ////reset  parent

                for (int i = 0; i < SelectDatas.Length; i++)
                {

                    // Moving back to the rectangle's parent keeps world placement, so the scaled
                    // result stays where it was drawn.
                    SelectDatas[i].transform.SetParent(pt);
                    EndRecordValue(SelectDatas[i]);
                }


                VisionApp.History.EndRecordTransform(VisionEditorUtility.Editor.Data.MultipleSelectFakeRectangle, null, -1);
                VisionApp.History.EndRecord();

                isRecording = false;


            }
            Datas.Clear();
        }
    }

    private void ApplyDatasWith(MonoVisionItem key, RectData value, float ratio)
    {
        // Each case scales from the base in RectData, not from the current value, so the ratio is
        // absolute for the whole drag.
        if (key is MonoVisionImage || key is MonoVisionSVG)
        {
            key.Rect.sizeDelta = value.SizeDelta * ratio;
            key.Rect.anchoredPosition = value.AnchorPosition * ratio;
            return;
        }
        else if (key is MonoVisionText)
        {
            key.Rect.sizeDelta = value.SizeDelta * ratio;
            (key as MonoVisionText).txtComponent.fontSize = value.fontSize * ratio;
            key.Rect.anchoredPosition = value.AnchorPosition * ratio;
            return;
        }
        // Other item types are left unscaled and only logged.
        Debug.Log(key + " 不合适多重缩放");
    }

    private void RecordValue(MonoVisionItem mvi)
    {
        VisionApp.History.BeginRecordTransform(mvi.transform);
        // The sizeDelta property is recorded through reflection so history can restore it along
        // with the transform.
        VisionApp.History.BeginRecordValue(mvi.Rect, typeof(RectTransform).GetProperty("sizeDelta"));
    }

    private void EndRecordValue(MonoVisionItem mvi)
    {
        VisionApp.History.EndRecordTransform(mvi.transform);
        VisionApp.History.EndRecordValue(mvi.Rect, typeof(RectTransform).GetProperty("sizeDelta"));
    }

    private void ActionForSingleSelection()
    {
        if (UserInputUtility.GetDown(0))
        {
            mvi = VisionEditorUtility.Editor.Data.CurrentSelect;
            if (!mvi)
            {
                return;
            }
            downPoint = VisionEditorUtility.Caster.HitPoint;

            point = VisionEditorUtility.Editor.Data.CurrentSelect.transform.position;

            // Image and text items get their own BeginRecord on press.
            if (mvi is MonoVisionImage)
            {
                (mvi as MonoVisionImage).BeginRecord();
            }
            else if(mvi is MonoVisionText)
            {
                (mvi as MonoVisionText).BeginRecord();
            }
        }

        if (mvi && UserInputUtility.Get(0))
        {
            endpoint = VisionEditorUtility.Caster.HitPoint;
            // The Center axis means no handle was grabbed, so the item is not resized.
            if (EditorTools.OperateAxis != OperateAxis.Center)
            {
                HandleMvi(mvi);
            }
        }
    }
    private void HandleMvi(MonoVisionItem mvi)
    {
        if (mvi is MonoVisionImage||mvi is MonoVisionSVG)
        {
            HandleImage(mvi);
        }
        else if (mvi is MonoVisionText)
        {
            HandleText(mvi as MonoVisionText);
        }
    }

    private void HandleText(MonoVisionText mvt)
    {
        if (!mvt)
        {
            return;
        }

        // Both vectors are measured from the item's position at press, so ForceSizeScale compares
        // the original grab offset with the current one.
        Vector3 from = (downPoint - point);
        Vector3 to = (endpoint - point);
        mvt.ForceSizeScale(from, to, EditorTools.OperateAxis);
    }

    private void HandleImage(MonoVisionItem mvi)
    {
        if (!mvi)
        {
            return;
        }

        Vector3 from = (downPoint - point);
        Vector3 to = (endpoint - point);
        mvi.ForceSizeScale(from, to, EditorTools.OperateAxis);
    }

    private struct RectData
    {
        public Vector2 AnchorPosition;
        public Vector2 SizeDelta;
        public float fontSize;

        public static RectData FromTransform(Transform transform)
        {
            RectTransform rt = transform as RectTransform;
            if (!rt)
            {
                // A transform that is not a RectTransform yields all zeros, which scales to zero
                // size.
                return default(RectData);
            }
            RectData data = new RectData
            {
                SizeDelta = rt.sizeDelta,
                AnchorPosition = rt.anchoredPosition,
            };
            MonoVisionText mvt = transform.GetComponent<MonoVisionText>();
            // fontSize stays 0 for items other than text; only the text branch of ApplyDatasWith
            // reads it.
            if (mvt)
            {
                data.fontSize = mvt.txtComponent.fontSize;
            }
            return data;
        }
    }
}

/*
 * Rotates the selected editor item, or the whole multi-selection, around its local Z axis while
 * mouse button 0 is dragged. The rotation comes from the angle between two vectors from the pivot:
 * one to the press point and one to the current hit point. Each drag is wrapped in one history
 * record, opened on press and closed on release.
 */
using UnityEngine;
using Vision.Module;

namespace Vision.Editor
{
    public class RotateTool : HandleTools
    {
        private MonoVisionItem[] SelectDatas;

        public void Run()
        {
            // Nothing happens without a current selection; multi-selection takes precedence over
            // the single-item path.
            if (!VisionEditorUtility.Editor.Data.CurrentSelect) return;
            if (VisionApp.Selecter.IsMultipleSelected)
            {
                ActionForMultipleSelection();
                return;
            }
            ActionForSingleSelection();
        }

        private void ActionForMultipleSelection()
        {
            if (UserInputUtility.GetDown(0))
            {
                // The selection is snapshotted on press so the same items are detached on release,
                // even if the selection list changes mid-drag.
                SelectDatas = VisionApp.Editor.Data.SelectedItems.ToArray();
                VisionApp.History.BeginRecord();
                VisionApp.History.BeginRecordTransform(VisionEditorUtility.Editor.Data.MultipleSelectFakeRectangle);
                for (int i = 0; i < SelectDatas.Length; i++)
                {
                    VisionApp.History.BeginRecordTransform(SelectDatas[i].transform);
                    // Parenting each item under the shared rectangle lets a single rotation of the
                    // rectangle carry every item around its pivot.
                    SelectDatas[i].transform.SetParent(VisionEditorUtility.Editor.Data.MultipleSelectFakeRectangle);
                }

                OriginLocalEulerAngles = VisionEditorUtility.Editor.Data.MultipleSelectFakeRectangle.localEulerAngles;
                downPoint = VisionEditorUtility.Caster.HitPoint;
                isRecording = true;
            }
            if (UserInputUtility.Get(0))
            {
                Vector3 OriginalVector =
                    downPoint - VisionEditorUtility.Editor.Data.MultipleSelectFakeRectangle.position;
                Vector3 NewVector =
                    VisionEditorUtility.Caster.HitPoint - VisionEditorUtility.Editor.Data.MultipleSelectFakeRectangle.position;
                Vector3 CrossVector = Vector3.Cross(OriginalVector, NewVector).normalized;
                // The sign of the rotation depends on whether the cross product points along the
                // pivot's forward axis. Collinear vectors give a zero cross, so the sign is
                // negative and the angle is 0 or 180.
                bool toForward = Compare(CrossVector, VisionEditorUtility.Editor.Data.MultipleSelectFakeRectangle.forward);

                // The rectangle is reset to its press-time angles every frame before rotating, so
                // the rotation never accumulates across frames.
                VisionEditorUtility.Editor.Data.MultipleSelectFakeRectangle.localEulerAngles = OriginLocalEulerAngles;
                VisionEditorUtility.Editor.Data.MultipleSelectFakeRectangle.Rotate((toForward ? 1 : -1) * Vector3.forward *
                                                             Vector3.Angle(OriginalVector, NewVector));
            }
            // The isRecording check ensures a release without a matching press never ends a record
            // that was not begun.
            if (UserInputUtility.GetUp(0) && isRecording)
            {
                Transform SelectFakeRectangleParent =
                    VisionEditorUtility.Editor.Data.MultipleSelectFakeRectangle.parent;
                for (int i = 0; i < SelectDatas.Length; i++)
                {
                    // Items are returned to the rectangle's parent, which keeps the world rotation
                    // they gained.
                    SelectDatas[i].transform.SetParent(SelectFakeRectangleParent);
                    VisionApp.History.EndRecordTransform(SelectDatas[i].transform);
                }
                VisionApp.History.EndRecordTransform(VisionEditorUtility.Editor.Data.MultipleSelectFakeRectangle);
                VisionApp.History.EndRecord();
                isRecording = false;
            }
        }

        private void ActionForSingleSelection()
        {
            if (UserInputUtility.GetDown(0))
            {
                OriginLocalEulerAngles = VisionEditorUtility.Editor.Data.CurrentSelect.transform.localEulerAngles;
                downPoint = VisionEditorUtility.Caster.HitPoint;
                VisionApp.History.BeginRecord();
                VisionApp.History.BeginRecordTransform(VisionEditorUtility.Editor.Data.CurrentSelect.transform);
                isRecording = true;
            }

            if (UserInputUtility.Get(0))
            {
                Vector3 OriginalVector =
                    downPoint - VisionEditorUtility.Editor.Data.CurrentSelect.transform.position;
                Vector3 NewVector =
                    VisionEditorUtility.Caster.HitPoint - VisionEditorUtility.Editor.Data.CurrentSelect.transform.position;
                Vector3 CrossVector = Vector3.Cross(OriginalVector, NewVector).normalized;
                bool toForward = Compare(CrossVector, VisionEditorUtility.Editor.Data.CurrentSelect.transform.forward);

                VisionEditorUtility.Editor.Data.CurrentSelect.transform.localEulerAngles = OriginLocalEulerAngles;
                // For example, pressing at (1,0,0) and dragging to (0,1,0) relative to the pivot
                // gives a cross of (0,0,1); if forward is (0,0,1), the item turns +90 degrees
                // about local Z.
                VisionEditorUtility.Editor.Data.CurrentSelect.transform.Rotate((toForward ? 1 : -1) * Vector3.forward *
                                 Vector3.Angle(OriginalVector, NewVector));
                
            }

            if (UserInputUtility.GetUp(0) && isRecording)
            {
                VisionApp.History.EndRecordTransform(VisionEditorUtility.Editor.Data.CurrentSelect.transform);
                VisionApp.History.EndRecord();
                isRecording = false;
            }
        }
        private bool Compare(Vector3 a, Vector3 b)
        {
            // For unit vectors, a dot product above 0.999 means they are within about 2.6 degrees
            // of pointing the same way.
            return Vector3.Dot(a,b)>0.999f;
        }
        public static double AngleBetween(Vector2 vector1, Vector2 vector2)
        {
            // These are the 2D cross and dot products, so Atan2 yields a signed angle in degrees
            // within -180 to 180; for example, (1,0) and (0,1) give 90.
            double sin = vector1.x * vector2.y - vector2.x * vector1.y;
            double cos = vector1.x * vector2.x + vector1.y * vector2.y;
            return Mathf.Atan2((float)sin, (float)cos) * (180 / Mathf.PI);
        }
    }
}

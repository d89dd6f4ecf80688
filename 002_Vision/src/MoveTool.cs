/*
 * Drags the selection by the offset between the pointer's hit point at press and its hit point
 * now, and wraps the gesture in one history record. Run skips empty selections, text under edit
 * and held command keys, then takes the multi-selection or single-selection path. Each path
 * follows press, hold, release. The press snapshots start positions and opens BeginRecord plus
 * per-transform records, the hold rewrites positions from the snapshot, and the release closes the
 * same transform records and then EndRecord.
 */
using System.Collections.Generic;
using UnityEngine;
using Vision.Editor;
using Vision.Module;

public class MoveTool : HandleTools
{
    /// <summary>
    /// Start world position of each selected item, keyed by item; rebuilt on every multi-selection
    /// press.
    /// </summary>
    Dictionary<MonoVisionItem, Vector3> startPositions=null;

    VisionEditorData Data
    {
        get
        {
            return VisionEditorUtility.Editor.Data;
        }
    }

    public void Run()
    {
        if (!Data.CurrentSelect)
        {
            return;
        }
        if (Data.CurrentSelect is MonoVisionText&& MonoVisionText.AnyTextEditing)
        {
            return;
        }
        if (UserInputUtility.AnyCmd)
        {
            return;
        }

        if (VisionApp.Selecter.IsMultipleSelected)
        {
            ActionForMutipleSelection();
        }
        else
        {
            ActionForSingleSelection();
        }
    }

    private void ActionForMutipleSelection()
    {
        if (UserInputUtility.GetDown(0))
        {
            startPositions = new Dictionary<MonoVisionItem, Vector3>();

            downPoint = VisionEditorUtility.Caster.HitPoint;

            MonoVisionItem[] mvis = Data.SelectedItems.ToArray();

            for(int i = 0; i < mvis.Length; i++)
            {
                startPositions.Add(mvis[i], mvis[i].transform.position);
            }
            ///fake rectangle
            point = Data.MultipleSelectFakeRectangle.transform.position;
            ////recording pre state
            VisionApp.History.BeginRecord();
            foreach(KeyValuePair<MonoVisionItem,Vector3> pair in startPositions)
            {
                VisionApp.History.BeginRecordTransform(pair.Key.transform,null,-1);
            }
            // The fake rectangle outlining the selection moves with the items and is recorded as
            // well, so undo restores the outline together with them.
            VisionApp.History.BeginRecordTransform(Data.MultipleSelectFakeRectangle.transform, null, -1);
            isRecording = true;
        }

        // Positions are set from the snapshot plus the total offset rather than stepped each
        // frame, so error does not build up. Get(0) is also true on the press frame, where the
        // offset is zero.
        if (UserInputUtility.Get(0))
        {
            ////transform through startPositions
            Vector3 fp = VisionEditorUtility.Caster.HitPoint - downPoint;
            foreach (KeyValuePair<MonoVisionItem, Vector3> pair in startPositions)
            {
                pair.Key.transform.position = pair.Value + fp;
            }
            ///fake rectangle
            Data.MultipleSelectFakeRectangle.transform.position = point + fp;
        }

        if (UserInputUtility.GetUp(0))
        {
            //////record recorded state
            if (isRecording)
            {
                // The records closed here are for the same transforms opened on press, because
                // startPositions is not rebuilt during the drag.
                foreach(KeyValuePair<MonoVisionItem, Vector3> pair in startPositions)
                {
                    VisionApp.History.EndRecordTransform(pair.Key.transform, null, -1);
                }
                VisionApp.History.EndRecordTransform(Data.MultipleSelectFakeRectangle.transform, null, -1);
                VisionApp.History.EndRecord();
                isRecording = false;
            }
        }
    }

    private void ActionForSingleSelection()
    {
        // A locked canvas cannot be moved.
        if (VisionEditorUtility.Editor.Data.CurrentSelect is MonoVisionCanvas && (VisionEditorUtility.Editor.Data.CurrentSelect as MonoVisionCanvas).Locked)
        {
            return;
        }

        if (UserInputUtility.GetDown(0))
        {
            downPoint = VisionEditorUtility.Caster.HitPoint;

            point = VisionEditorUtility.Editor.Data.CurrentSelect.transform.position;

            VisionApp.History.BeginRecord();
            VisionApp.History.BeginRecordTransform(VisionEditorUtility.Editor.Data.CurrentSelect.transform, null, -1);
            isRecording = true;
        }

        if (UserInputUtility.Get(0))
        {
            // Example: an item at (5,0,0), a press hit at (1,1,0) and a current hit at (3,2,0) put
            // the item at (7,1,0).
            VisionEditorUtility.Editor.Data.CurrentSelect.transform.position
                = point + VisionEditorUtility.Caster.HitPoint - downPoint;
        }

        if (UserInputUtility.GetUp(0))
        {
            if (isRecording)
            {
                VisionApp.History.EndRecordTransform(VisionEditorUtility.Editor.Data.CurrentSelect.transform, null, -1);
                VisionApp.History.EndRecord();

                isRecording = false;
            }
        }
    }
}

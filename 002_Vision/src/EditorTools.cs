/*
 * Routes mouse input each frame to one of three transform tools. Run stops early while Alt or Ctrl
 * is held. Otherwise CalculateOperateType derives the static OperateType and OperateAxis from
 * VisionOperateTagreporter, the cursor is updated to match, and the tool chosen by OperateType
 * gets its Run call. Type and axis are static so tools such as ResizeTool can read OperateAxis
 * directly. Both stay frozen while button 0 is held, so a drag keeps the operation it started
 * with.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Vision;
using Vision.Editor;
using VisionEditor;
using Vision.Module;

public class EditorTools
{
    public readonly MoveTool MoveTool = new MoveTool();
    public readonly RotateTool RotateTool = new RotateTool();
    public readonly ResizeTool ResizeTool = new ResizeTool();

    public static OperateType OperateType
    {
        get;set;
    }
    public static OperateAxis OperateAxis
    {
        get;set;
    }
    /// <summary>
    /// Records whether the current button-0 press began inside the editor area; a press that began
    /// outside is ignored for the whole drag.
    /// </summary>
    bool downInEditArea=false;
    /// <summary>
    /// True while any tool is mid-gesture, between its press and its release.
    /// </summary>
    public bool Handling
    {
        get
        {
            return MoveTool.isRecording || RotateTool.isRecording || ResizeTool.isRecording;
        }
    }
    public void Run()
    {
        if (UserInputUtility.Alt)
        {
            VisionCursor.Operate = OperateType.Null;
            VisionCursor.Axis = OperateAxis.Center;
            return;
        }
        if (UserInputUtility.Ctrl)
        {
            VisionCursor.Operate = OperateType.Null;
            VisionCursor.Axis = OperateAxis.Center;
            return;
        }
        CalculateOperateType();
        if (UserInputUtility.GetDown(0))
        {
            downInEditArea = VisionApp.MouseInEditorArea;
        }
        if (UserInputUtility.Get(0) && !downInEditArea)
        {
            return;
        }
        updateCursorStyle();
        // When the 2D editor is blocked, the cursor still reflects the hover state but no tool
        // runs.
        if (VisionApp.Block2DEditor)
        {
            return;
        }
        switch (OperateType)
        {
            case OperateType.Translate:
                MoveTool.Run();
                break;
            case OperateType.Ratate:
                RotateTool.Run();
                break;
            case OperateType.Resize:
                ResizeTool.Run();
                break;
            default:
                break;
        }
    }

    void updateCursorStyle()
    {
        if (!VisionApp.Editor.Data.CurrentSelect)
        {
            VisionCursor.Operate = OperateType.Null;
            VisionCursor.Axis = OperateAxis.Center;
            return;
        }
        VisionCursor.Operate = OperateType;
        VisionCursor.Axis = OperateAxis;
    }

    private void CalculateOperateType()
    {
        if (!Vision2DEditorDisplayer.Drawable)
        {
            OperateType = OperateType.Null;
            return;
        }
        ////record op axis when mouse down
        if (UserInputUtility.Get(0))
        {
            // Only the press frame captures the axis; later held frames return without touching
            // the type or the axis.
            if (UserInputUtility.GetDown(0))
            {
                OperateAxis = VisionOperateTagreporter.operateAxis;
            }
            return;
        }
        // Nothing changes on the release frame, so the tool that handles the release still sees
        // the drag's type and axis.
        if (UserInputUtility.GetUp(0))
        {
            return;
        }
        ////reset axis
        OperateAxis = VisionOperateTagreporter.operateAxis;

        ////computation operatetype.
        OperateType = VisionOperateTagreporter.operateType;
        // With no handle under the cursor, hovering the item itself (MouseStay) falls back to
        // Translate, so dragging the body of an item moves it.
        if (OperateType == OperateType.Null)
        {
            OperateType = Vision2DEditorDisplayer.MouseStay? OperateType.Translate: OperateType.Null;
        }
    }


}

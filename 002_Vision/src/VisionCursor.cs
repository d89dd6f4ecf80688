/*
 * Picks the cursor image and busy state each frame and serves them to CustomCursor through the two
 * driver roles it registers in Start. The inputs are the current operation, the resize axis,
 * camera motion and the selected item. Nothing updates while VisionApp.isRuntimeEditor is set, so
 * the last choice stays. With no camera motion, the operation decides the cursor inside the editor
 * area; camera rotate and zoom replace that. Later checks refine a Move cursor by the selected
 * item, and only the Wait cursor yields a Busy state.
 */
using CustomCursorHelper;
using UnityEngine;
using Vision.Editor;
namespace Vision.Editor
{
using CursorType = CustomCursorHelper.CursorType;
/// <summary>
/// 根据Vision情况处理光标
/// </summary>
public class VisionCursor : MonoBehaviour, ICursorDriver, ICursorStateDriver
{
    /// <summary>
    /// Static operation in progress, read each Update to pick the cursor.
    /// </summary>
    public static OperateType Operate { get; set; }

    /// <summary>
    /// Static resize handle, read only when Operate is Resize.
    /// </summary>
    public static OperateAxis Axis { get; set; }

    /// <summary>
    /// Last chosen cursor; it keeps its previous value when no case matches, such as a camera type
    /// without a case.
    /// </summary>
    private CursorType current;
    public string DriverName => "old_cursor_methods";
    /// <summary>
    /// Always true, for both the cursor role and the state role.
    /// </summary>
    public bool InControl => true;

    public string StateDriverName => DriverName;

    public bool StateInControl => InControl;
    CursorState currentState;

    public CursorType GetCursor() => current;

    public CursorState GetState()
    {
        return currentState;
    }

    void Start()
    {
        // Registered once per interface, as both the image driver and the state driver.
        CustomCursor.RegisterController(this as ICursorDriver);
        CustomCursor.RegisterController(this as ICursorStateDriver);
    }
    void Update()
    {
        if (VisionApp.isRuntimeEditor)
            return;

        if (CameraView.TCamType == CameraView.CameraTransformType.None)
        {
            // Outside the editor area the cursor is Normal whatever the operation.
            if(! VisionApp.MouseInEditorArea)
            {
                current = CursorType.Normal;
            }
            else
            {
                switch (Operate)
                {
                    case OperateType.Null:
                        {
                            current = CursorType.Normal;
                            break;
                        }
                    case OperateType.Translate:
                        {
                            current = CursorType.Move;
                            break;
                        }
                    case OperateType.Ratate:
                        {
                            current = CursorType.Rotate;
                            break;
                        }
                    case OperateType.Resize:
                        {
                            switch (Axis)
                            {
                                // Dragging the centre handle keeps the normal arrow.
                                case OperateAxis.Center:
                                    {
                                        current = CursorType.Normal;
                                        break;
                                    }
                                case OperateAxis.top:
                                    {
                                        current = CursorType.Zoom_Vertical;
                                        break;
                                    }
                                case OperateAxis.down:
                                    {
                                        current = CursorType.Zoom_Vertical;
                                        break;
                                    }
                                case OperateAxis.left:
                                    {
                                        current = CursorType.Zoom_Horizontal;
                                        break;
                                    }
                                case OperateAxis.right:
                                    {
                                        current = CursorType.Zoom_Horizontal;
                                        break;
                                    }
                                case OperateAxis.topLeft:
                                    {
                                        current = CursorType.Zoom_TopLeft;
                                        break;
                                    }
                                case OperateAxis.topRight:
                                    {
                                        current = CursorType.Zoom_TopRight;
                                        break;
                                    }
                                // Opposite corners share a diagonal, so downLeft uses the topRight
                                // cursor and downRight the topLeft one.
                                case OperateAxis.downLeft:
                                    {
                                        current = CursorType.Zoom_TopRight;
                                        break;
                                    }
                                case OperateAxis.downRight:
                                    {
                                        current = CursorType.Zoom_TopLeft;
                                        break;
                                    }
                            }
                            break;
                        }
                }
            }
        }
        else
        {
            switch (CameraView.TCamType)
            { 
                   case CameraView.CameraTransformType.Rotate:
                    {
                        current = CursorType.View_Eyes;
                        break;
                    }
                   // Zoom shows Wait, which the final switch turns into a Busy state.
                   case CameraView.CameraTransformType.Zoom:
                    {
                        current = CursorType.Wait;
                        break;
                    }
            }
        }

        // State resets to Normal each frame; only the Wait cursor below changes it.
        currentState = CursorState.Normal;
        if(current == CursorType.Move)
        {
            // For a selected text item, Move becomes TextInput while its field is edited and
            // Hand_Point otherwise; a locked selected canvas turns it back to Normal.
            var item = VisionApp.Editor.Data.CurrentSelect;
            if(item)
            {
                if(item is MonoVisionText)
                {
                    var i = item as MonoVisionText;
                    current = i.IsFieldEditing ? CursorType.TextInput : CursorType.Hand_Point;
                }
                else if (item is MonoVisionCanvas)
                {
                    var i = item as MonoVisionCanvas;
                    if(i.Locked)
                    {
                        current = CursorType.Normal;
                    }
                }
            }
        }

        if (Operate == OperateType.Resize)
        {
            // Resizing a selected canvas forces Normal, overriding even the camera cursors, so the
            // state then stays Normal too.
            var item = VisionApp.Editor.Data.CurrentSelect;
            if (item is MonoVisionCanvas)
            {
                current = CursorType.Normal;
            }
        }

        // Only Wait maps to Busy.
        switch (current)
        {
            case CursorType.Wait:
                {
                    currentState = CursorState.Busy;
                    break;
                }
        }

    }
}
}

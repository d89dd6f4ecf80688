/*
 * Turns mouse input into selection changes and fires selection callbacks. Run is called each
 * frame. In runtime-editor mode it only clears the selection. Otherwise it tries a click select
 * and then a drag-rectangle select on button index 1. Selection state lives in VisionEditorData,
 * and within this class ManualSelect and ManualCancelSelect are the paths that change it. Both
 * stop while the color picker panel is open, and cancelling calls Flush and the cancel callbacks
 * before the list is cleared.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Vision.Module;

namespace VisionEditor
{
    public class VisionSelecter : Vision.IVisionSelecter
    {
        /// <summary>
        /// Callbacks start as no-ops or as the text input toggles set in the constructor; callers
        /// may replace them.
        /// </summary>
        public Action<Vision.Module.MonoVisionItem> OnItemSelected;
        public Action<Vision.Module.MonoVisionItem> OnItemCancelSelect;

        public Action<MonoVisionText> OnTextSelected;
        public Action<MonoVisionText> OnTextCancelSelect;
        public Action<MonoVisionImage> OnImageSelected;
        public Action<MonoVisionImage> OnImageCancelSelect;
        private Vision.Editor.VisionEditorData Data
        {
            get
            {
                return VisionApp.Editor.Data;
            }
        }
        public bool IsMultipleSelected
        {
            get
            {
                return Data.MultipleSelect;
            }
        }
        /// <summary>
        /// Read-only view of the first selected item; assigning throws InvalidOperationException.
        /// </summary>
        public Vision.Module.MonoVisionItem item
        {
            get
            {
                return Data.CurrentSelect;
            }
            set
            {
                throw new InvalidOperationException();
            }
        }
        /// <summary>
        /// Returns the list itself, so changing it changes the selection; assigning throws.
        /// </summary>
        public List<Vision.Module.MonoVisionItem> Items
        {
            get
            {
                return Data.SelectedItems;
            }
            set
            {
                throw new InvalidOperationException();
            }
        }
        /// <summary>
        /// Button index for rectangle selection, distinct from the button 0 that the transform
        /// tools use.
        /// </summary>
        int mousebutton = 1;
        public VisionSelecter()
        {
            OnItemCancelSelect = new Action<Vision.Module.MonoVisionItem>((item) =>
            {
            });
            OnItemSelected = new Action<Vision.Module.MonoVisionItem>((Vision.Module.MonoVisionItem item) =>
            {
            });

            OnTextCancelSelect = new Action<MonoVisionText>((txt) =>
            {
                // Deselecting a text turns its input off.
                txt.DisableInput();
            });
            OnTextSelected = new Action<MonoVisionText>((txt) =>
            {
                // Selecting a text lets it take typed input again.
                txt.EnableInput();
            });
        }
        public void Run()
        {
            if (VisionApp.isRuntimeEditor)
            {
                if (VisionApp.Editor.Data.CurrentSelect)
                {
                    ManualCancelSelect();
                }
                return;
            }

            // While VisionApp.Cancelable is false, the selection is left as it is.
            if (!VisionApp.Cancelable)
            {
                return;
            }


            ActionForClickSelect();

            ActionForClickCancelSelect();

            ActionForDragRectSelect();
        }

        private void ActionForClickCancelSelect()
        {
        }

        Vector2 RectangleStartPosition;
        Vector2 RectangleEndPosition;
        bool DrawRectangle;
        private void ActionForDragRectSelect()
        {
            // Release is handled before the editor-area check, so the rectangle closes even when
            // the button is let go outside the area.
            if (UserInputUtility.GetUp(mousebutton))
            {
                // A release that is not a click ends a drag. SetOff hides the rectangle, and the
                // items it returns become the new selection; an empty result keeps the old
                // selection.
                if (!UserInputUtility.Click)
                {
                    MonoVisionItem[] mvis = SelectionRectangle.singleton.SetOff();
                    if (mvis != null && mvis.Length > 0)
                    {
                        ManualSelect(mvis);
                    }
                }
                else
                {
                    SelectionRectangle.singleton.SetOff();
                }
                return;
            }
            if (!VisionApp.MouseInEditorArea)
            {
                return;
            }

            if (UserInputUtility.GetDown(mousebutton))
            {
                RectangleStartPosition = UserInputUtility.MousePositionv2;
                DrawRectangle = true;
                SelectionRectangle.singleton.SetOn();
            }

            // The end point follows the pointer only while a drag that started in the area is
            // held.
            if (UserInputUtility.Get(mousebutton) && DrawRectangle)
            {
                RectangleEndPosition = UserInputUtility.MousePositionv2;
            }
            else
            {
                DrawRectangle = false;
            }

            ////start end pos
            Vector2 figuresize = RectangleEndPosition - RectangleStartPosition;
            // Size is the absolute span, so dragging in any direction gives a positive size.
            figuresize.x = Mathf.Abs(figuresize.x);
            figuresize.y = Mathf.Abs(figuresize.y);
            //////center
             Vector2 fromCenter = (RectangleEndPosition + RectangleStartPosition 
                 -
                new Vector2(Screen.width, Screen.height)) * 0.5f;

            // Location is the midpoint measured from the screen center. Example on 800x600: start
            // (100,100) and end (300,200) give size (200,100) and location (200,150) - (400,300) =
            // (-200,-150).
            SelectionRectangle.singleton?.SetSize(figuresize);
            SelectionRectangle.singleton?.SetLocation(fromCenter);
        }

        private void ActionForClickSelect()
        {
            if (UserInputUtility.Click)
            {
                // Clicks on the selection outline menu are left to that menu.
                if (VisionSelectionOutlineMenu.MouseHover)
                {
                    return;
                }
                List<Vision.Module.MonoVisionItem> d = VisionEditor.Vision2DEditorRaycaster.ManualDetect();
                if (d.Count > 0)
                {
                    // Without Shift, the first detected item replaces the selection.
                    if (!UserInputUtility.Shift)
                    {
                        MonoVisionItem mvi = d[0];
                        ManualSelect(mvi);
                    }
                    else
                    {
                        MonoVisionItem mvi = d[0];
                        // Shift-click toggles membership, and canvases cannot join a
                        // multi-selection this way.
                        if (!mvi || mvi is MonoVisionCanvas) {
                            return;
                        }
                        // Works on a copy because ManualSelect clears SelectedItems before using
                        // the array.
                        List<MonoVisionItem> items = new List<MonoVisionItem>();
                        items.AddRange(Items);
                        if (items.Contains(mvi))
                        {
                            items.Remove(mvi);
                        }
                        else
                        {
                            items.Add(mvi);
                        }
                        ManualSelect(items.ToArray());
                    }
                }
                else
                {
                    // Clicking empty space deselects only inside the editor area.
                    if (VisionApp.MouseInEditorArea)
                    {
                        ManualCancelSelect();
                    }
                }
            }
        }

        internal void ManualSelect(MonoVisionItem[] mvis)
        {
            if (EditorPanel<Evravel.ColorPicker>.instance.isOn)
            {
                return;
            }
            if (VisionApp.isRuntimeEditor)
            {
                return;
            }
            // ManualCancelSelect runs first, so the old item gets its cancel callbacks before the
            // new array is stored.
            if (mvis != null)
            {
                ManualCancelSelect();
                Data.SetSelect(mvis);
            }
        }
        internal void ManualSelect(MonoVisionItem mvi)
        {
            if (EditorPanel<Evravel.ColorPicker>.instance.isOn)
            {
                return;
            }
            ManualCancelSelect();
            if (VisionApp.isRuntimeEditor)
            {
                return;
            }
            // ManualCancelSelect normally clears the current item. This check therefore skips
            // SetSelect only when cancelling kept a text under the pointer selected and that same
            // text is clicked again.
            if (mvi && !Equals(mvi, Data.CurrentSelect))
            {
                Data.SetSelect(mvi);
            }
            if (mvi is MonoVisionCanvas)
            {
                Data.CurrentSelectedCanvas = mvi as MonoVisionCanvas;
            }
            else
            {
                // For other items, the selected canvas is the MonoVisionCanvas on the direct
                // parent, or null when the parent has none.
                Data.CurrentSelectedCanvas = mvi.transform.parent.GetComponent<MonoVisionCanvas>();
            }
            // item reads Data.CurrentSelect, so the callbacks receive the stored selection.
            OnSelect(item);
        }

        internal void ManualCancelSelect()
        {
            if (EditorPanel<Evravel.ColorPicker>.instance.isOn)
            {
                return;
            }
            // A selected text under the pointer stays selected, so clicking inside it does not
            // drop it.
            if (Data.CurrentSelect && Data.CurrentSelect is MonoVisionText)
            {
                List<Vision.Module.MonoVisionItem> d = VisionEditor.Vision2DEditorRaycaster.ManualDetect();
                if (d.Count > 0 && (d[0].Equals(Data.CurrentSelect)))
                {
                    return;
                }
            }
            if (Data.CurrentSelect)
            {
                OnCancelSelect(Data.CurrentSelect);
            }
            // The list is cleared only after the cancel callbacks, which still see the item as
            // current.
            Data.SelectedItems.Clear();
        }
        void OnSelect(MonoVisionItem mvi)
        {
            // A text gets its specific callback before the general one.
            if (mvi is MonoVisionText)
            {
                OnTextSelected?.Invoke(mvi as MonoVisionText);
            }
            OnItemSelected?.Invoke(mvi);
        }
        void OnCancelSelect(MonoVisionItem mvi)
        {
            mvi.Flush();
            // These checks read item, the current selection, which matches mvi when called from
            // ManualCancelSelect.
            if (item is MonoVisionText)
            {
                OnTextCancelSelect?.Invoke(mvi as MonoVisionText);
            }
            if (item is MonoVisionImage)
            {
                OnImageCancelSelect?.Invoke(mvi as MonoVisionImage);
            }
            OnItemCancelSelect?.Invoke(mvi);
        }
    }
}

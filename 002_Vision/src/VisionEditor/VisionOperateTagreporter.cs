using UnityEngine;
using Vision.Editor;

namespace VisionEditor
{
    /// <summary>
    /// Tells which handle of the selection's box is under the pointer. The box is the selected
    /// item's rect, or the group box of a multiple selection. Its corners and edges resize along
    /// their axis, the ring just outside it rotates, and its inside is no handle.
    /// </summary>
    public static class VisionOperateTagreporter
    {
        /// <summary>
        /// Half the width of a corner or edge handle, in screen pixels; the rotate ring reaches
        /// three times as far out.
        /// </summary>
        private const float HandlePixels = 8f;

        public static OperateAxis operateAxis
        {
            get
            {
                OperateType type;
                return Find(out type);
            }
        }

        public static OperateType operateType
        {
            get
            {
                OperateType type;
                Find(out type);
                return type;
            }
        }

        private static OperateAxis Find(out OperateType type)
        {
            VisionEditorData data = VisionApp.Editor.Data;
            RectTransform box = data.MultipleSelect ? data.MultipleSelectFakeRectangle : data.CurrentSelect.Rect;
            Vector3 p, q;
            Vision2DEditorRaycaster.PointerOn(box, Input.mousePosition, out p);
            Vision2DEditorRaycaster.PointerOn(box, Input.mousePosition + Vector3.right * HandlePixels, out q);
            // The handle size in the box's own units, and how far the pointer is outside each
            // pair of edges (negative inside).
            float r = (q - p).magnitude;
            float x = Mathf.Abs(p.x) - box.sizeDelta.x * 0.5f;
            float y = Mathf.Abs(p.y) - box.sizeDelta.y * 0.5f;
            bool onSide = Mathf.Abs(x) <= r, onTopOrDown = Mathf.Abs(y) <= r;
            type = OperateType.Resize;
            if (onSide && onTopOrDown)
            {
                return p.y > 0 ? (p.x < 0 ? OperateAxis.topLeft : OperateAxis.topRight) : (p.x < 0 ? OperateAxis.downLeft : OperateAxis.downRight);
            }
            if (onSide && y < 0)
            {
                return p.x < 0 ? OperateAxis.left : OperateAxis.right;
            }
            if (onTopOrDown && x < 0)
            {
                return p.y > 0 ? OperateAxis.top : OperateAxis.down;
            }
            type = x <= 3 * r && y <= 3 * r && (x > r || y > r) ? OperateType.Ratate : OperateType.Null;
            return OperateAxis.Center;
        }
    }
}

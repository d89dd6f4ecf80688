using Battlehub.Utils;
using UnityEngine;
using UnityEngine.UI;
using Vision.Editor;

namespace Vision.Module
{
    /// <summary>
    /// The scene component of one element of a canvas: it shows its saved item, writes its state
    /// back into it with Flush, and wraps a change of it in one undo record.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public abstract class MonoVisionItem : TimeLineObject
    {
        /// <summary>
        /// The size at the start of the drag resize under way.
        /// </summary>
        private Vector2 resizeOrigin;

        public RectTransform Rect => transform as RectTransform;

        /// <summary>
        /// Set while a drag resize runs; on mouse-up the subclasses unlock it and work out the
        /// final size.
        /// </summary>
        protected bool lockSize { get; set; }

        /// <summary>
        /// A copy made while its original was being resized starts unlocked.
        /// </summary>
        protected virtual void Awake()
        {
            lockSize = false;
        }

        /// <summary>
        /// An item removed in the middle of a drag resize closes the undo record the drag opened.
        /// </summary>
        protected virtual void OnDestroy()
        {
            if (lockSize)
                EndRecord();
        }

        /// <summary>
        /// Writes the component's state back into the saved item.
        /// </summary>
        public abstract void Flush();

        /// <summary>
        /// A copy beside the original, with saved data and a uid of its own.
        /// </summary>
        public abstract MonoVisionItem Clone();

        public abstract string GetUid();

        /// <summary>
        /// Where the camera stands to look at the item.
        /// </summary>
        public abstract VirtualTransform GetObservationPoint();

        public virtual MaskableGraphic GetGraphic() => GetComponent<MaskableGraphic>();

        /// <summary>
        /// Opens an undo record holding the size and the transform; EndRecord closes it.
        /// </summary>
        internal virtual void BeginRecord()
        {
            VisionApp.History.BeginRecord();
            VisionApp.History.BeginRecordValue(Rect, Strong.PropertyInfo((RectTransform item) => item.sizeDelta));
            VisionApp.History.BeginRecordTransform(transform);
        }

        internal virtual void EndRecord()
        {
            VisionApp.History.EndRecordValue(Rect, Strong.PropertyInfo((RectTransform item) => item.sizeDelta));
            VisionApp.History.EndRecordTransform(transform);
            VisionApp.History.EndRecord();
        }

        /// <summary>
        /// Resizes by a drag on a handle. Both vectors run from the item's position, one to the
        /// press and one to the pointer now; the size taken at the first call of a drag is scaled
        /// by how far the pointer went along the dragged axis, measured in the item's own axes.
        /// An edge handle scales one side, a corner both; the item stays centred, so the handle
        /// follows the pointer. The size stays locked until the subclass unlocks it on mouse-up.
        /// </summary>
        public void ForceSizeScale(Vector3 from, Vector3 to, OperateAxis axis)
        {
            if (!lockSize)
            {
                lockSize = true;
                resizeOrigin = Rect.sizeDelta;
            }
            Quaternion inverse = Quaternion.Inverse(transform.rotation);
            Vector3 f = inverse * from, t = inverse * to;
            Vector2 scale = Vector2.one;
            if (axis != OperateAxis.top && axis != OperateAxis.down)
                scale.x = Mathf.Abs(t.x / f.x);
            if (axis != OperateAxis.left && axis != OperateAxis.right)
                scale.y = Mathf.Abs(t.y / f.y);
            Rect.sizeDelta = new Vector2(resizeOrigin.x * scale.x, resizeOrigin.y * scale.y);
        }
    }
}

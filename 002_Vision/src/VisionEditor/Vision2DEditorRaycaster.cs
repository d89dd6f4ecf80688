using System.Collections.Generic;
using UnityEngine;
using Vision.Module;

namespace VisionEditor
{
    /// <summary>
    /// Finds the items of the 2-D editor under the pointer.
    /// </summary>
    public static class Vision2DEditorRaycaster
    {
        /// <summary>
        /// The items of the 2-D root whose rects the pointer is over, topmost first: an item later
        /// in hierarchy order is drawn over the ones before it, a child over its canvas.
        /// </summary>
        public static List<MonoVisionItem> ManualDetect()
        {
            List<MonoVisionItem> hits = new List<MonoVisionItem>();
            foreach (MonoVisionItem item in VisionApp.Editor.Data.D2Root.GetComponentsInChildren<MonoVisionItem>())
            {
                Vector3 p;
                Vector2 half = item.Rect.sizeDelta * 0.5f;
                if (PointerOn(item.transform, Input.mousePosition, out p) && Mathf.Abs(p.x) <= half.x && Mathf.Abs(p.y) <= half.y)
                {
                    hits.Insert(0, item);
                }
            }
            return hits;
        }

        /// <summary>
        /// Where the ray from the main camera through the screen point meets the plane of the
        /// target, in the target's local space; false when the plane is behind the camera or along
        /// the ray.
        /// </summary>
        internal static bool PointerOn(Transform target, Vector3 screenPoint, out Vector3 local)
        {
            Ray ray = Camera.main.ScreenPointToRay(screenPoint);
            float enter;
            bool hit = new Plane(target.forward, target.position).Raycast(ray, out enter);
            local = target.InverseTransformPoint(ray.GetPoint(enter));
            return hit;
        }
    }
}

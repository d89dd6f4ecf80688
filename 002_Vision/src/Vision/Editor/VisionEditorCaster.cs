using UnityEngine;

namespace Vision.Editor
{
    /// <summary>
    /// Casts the pointer onto the editing plane, the plane of the current selection.
    /// </summary>
    public class VisionEditorCaster
    {
        /// <summary>
        /// Where the ray from the main camera through the pointer meets the plane of the current
        /// selection, in world space. A drag keeps to that plane, so the tools compare these points.
        /// </summary>
        public Vector3 HitPoint
        {
            get
            {
                Transform plane = VisionEditorUtility.Editor.Data.CurrentSelect.transform;
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                float enter;
                new Plane(plane.forward, plane.position).Raycast(ray, out enter);
                return ray.GetPoint(enter);
            }
        }
    }
}

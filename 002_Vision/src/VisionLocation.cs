/*
 * Saved local position, rotation and scale of a transform. A new instance has zero position, zero
 * rotation and unit scale, so a location that was never read leaves its object at the parent's
 * origin, unrotated and unscaled.
 */
using UnityEngine;

namespace Vision.Module
{
    /// <summary>
    /// 可保存的位置信息, 记录相对父物体的位置, 旋转 (欧拉角) 和缩放
    /// </summary>
    public class VisionLocation
    {
        public Vector3 Position { get; set; }
        public Vector3 EulerAngles { get; set; }
        public Vector3 Scale { get; set; }

        public VisionLocation()
        {
            Scale = Vector3.one;
        }

        public void ReadFromTransform(Transform transform)
        {
            Position = transform.localPosition;
            EulerAngles = transform.localEulerAngles;
            Scale = transform.localScale;
        }
    }
}

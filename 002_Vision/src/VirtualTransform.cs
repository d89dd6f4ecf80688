/*
 * Holds a plain copy of a transform's world and local pose, filled by FromTransform.
 */
using System;
using UnityEngine;


[Serializable]
public class VirtualTransform
{
    public Vector3 Position { get; set; }
    public Quaternion Rotation { get; set; }
    public Vector3 LocalPosition { get; set; }
    public Vector3 LocalEulerAngles { get; set; }
    public Vector3 LocalScale { get; set; }
    /// <summary>
    /// Applies only world position, world rotation and local scale; LocalPosition and
    /// LocalEulerAngles are not used.
    /// </summary>
    public void ToTransform(Transform target)
    {
        target.transform.position = Position;
        target.transform.rotation = Rotation;
        target.transform.localScale = LocalScale;
    }
    public static VirtualTransform FromTransform(Transform origin)
    {
        return new VirtualTransform()
        {
            Position = origin.position,
            Rotation = origin.rotation,
            LocalEulerAngles = origin.localEulerAngles,
            LocalPosition = origin.localPosition,
            LocalScale = origin.localScale
        };
    }
}

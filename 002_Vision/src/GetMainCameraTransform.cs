/*
 * Finds the loaded camera whose object is named "Main Camera" and returns a snapshot of its
 * transform. If none matches, it logs an error and returns a fixed fallback view.
 */
using UnityEngine;

public sealed class GetMainCameraTransform
{
    internal static VirtualTransform Get()
    {
        Camera[] objs = UnityEngine.Object.FindObjectsOfType<Camera>();
        for (int i = 0; i < objs.Length; i++) if(objs[i].name.Equals("Main Camera"))
            {
                return VirtualTransform.FromTransform(objs[i].transform);
            }

        Global.Log.Error("Can not found Main Camera on this scene.");
        return new VirtualTransform()
        {
            Position = new Vector3(0, 10, -15),
            LocalEulerAngles = new Vector3(15, 0, 0)
        };
    }
}

using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Takes pictures of what a camera sees, on a hidden object that lives as long as the program.
/// </summary>
public class CameraScreenShoter : MonoBehaviour
{
    private static CameraScreenShoter instance;

    public static CameraScreenShoter I
    {
        get
        {
            if (!instance)
            {
                var host = new GameObject("CameraScreenShoter");
                DontDestroyOnLoad(host);
                instance = host.AddComponent<CameraScreenShoter>();
            }
            return instance;
        }
    }

    /// <summary>
    /// Renders the camera into a texture of the given size at the end of the frame and hands it
    /// over; the camera draws to the screen again afterwards.
    /// </summary>
    public void CaptureScreen(Camera cam, Vector2Int size, Action<Texture> onDone)
    {
        StartCoroutine(Capture(cam, size, onDone));
    }

    private IEnumerator Capture(Camera cam, Vector2Int size, Action<Texture> onDone)
    {
        yield return new WaitForEndOfFrame();
        var shot = RenderTexture.GetTemporary(new RenderTextureDescriptor(size.x, size.y, RenderTextureFormat.ARGB32, 24));
        var screen = cam.targetTexture;
        cam.targetTexture = shot;
        cam.Render();
        cam.targetTexture = screen;
        onDone(shot);
    }
}

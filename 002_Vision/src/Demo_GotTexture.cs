/*
 * Each frame, asks CameraScreenShoter to capture the main camera at 140 by 90 and shows the
 * resulting texture in this RawImage.
 */
using UnityEngine;
using UnityEngine.UI;

public class Demo_GotTexture : MonoBehaviour
{
    public RawImage t;
    public Camera cam;
    public CameraScreenShoter Helper;
    private void Start()
    {
        t = GetComponent<RawImage>();
        cam = Camera.main;
        Helper = CameraScreenShoter.I;
    }
    private void Update()
    {
        Helper.CaptureScreen(cam, new Vector2Int(140,90), texture => { t.texture = texture; });
    }
}

// Stands in for the Unity engine: Camera (nothing is rendered; it keeps its settings).
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // The first enabled camera tagged "MainCamera" among the active objects, or null.
        public static Camera main
        {
            get
            {
                foreach (Camera camera in FindObjectsOfType<Camera>())
                {
                    if (camera.enabled && camera.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        public float fieldOfView { get; set; } = 60f;

        public RenderTexture targetTexture { get; set; }

        // Renders into targetTexture; nothing is drawn here.
        public void Render()
        {
        }

        // A perspective view over the whole screen. The ray starts at the camera (the near plane
        // is not modelled) and runs through the pixel's place on the screen.
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float tan = (float)System.Math.Tan(fieldOfView * System.Math.PI / 360);
            float aspect = (float)Screen.width / Screen.height;
            var local = new Vector3((2 * pos.x / Screen.width - 1) * tan * aspect,
                (2 * pos.y / Screen.height - 1) * tan, 1f);
            return new Ray(transform.position, transform.rotation * local);
        }

        // Pixels from the bottom-left corner; z is the depth in front of the camera.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float tan = (float)System.Math.Tan(fieldOfView * System.Math.PI / 360);
            float aspect = (float)Screen.width / Screen.height;
            return new Vector3((local.x / (local.z * tan * aspect) + 1) * Screen.width / 2,
                (local.y / (local.z * tan) + 1) * Screen.height / 2, local.z);
        }
    }
}

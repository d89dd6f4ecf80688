// Stands in for the Unity engine: Screen and Resolution. There is no real window: the size is a
// value, and SetResolution takes effect at the end of the frame, as in Unity.
namespace UnityEngine
{
    public struct Resolution
    {
        public int width { get; set; }

        public int height { get; set; }
    }

    public static class Screen
    {
        internal const int DefaultWidth = 1920;
        internal const int DefaultHeight = 1080;
        internal static int s_Width = DefaultWidth;
        internal static int s_Height = DefaultHeight;
        internal static Resolution? s_Pending;

        public static int width
        {
            get { return s_Width; }
        }

        public static int height
        {
            get { return s_Height; }
        }

        // The modes of the stand-in display, smallest first.
        public static Resolution[] resolutions
        {
            get
            {
                return new[]
                {
                    new Resolution { width = 1280, height = 720 },
                    new Resolution { width = 1600, height = 900 },
                    new Resolution { width = DefaultWidth, height = DefaultHeight }
                };
            }
        }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            s_Pending = new Resolution { width = width, height = height };
        }

        internal static void EndFrame()
        {
            if (s_Pending.HasValue)
            {
                s_Width = s_Pending.Value.width;
                s_Height = s_Pending.Value.height;
                s_Pending = null;
            }
        }
    }
}

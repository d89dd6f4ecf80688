// Stands in for the Unity engine: Cursor and CursorMode. Nothing is drawn; the cursor set last
// and whether it is visible are kept.
namespace UnityEngine
{
    public enum CursorMode
    {
        Auto = 0,
        ForceSoftware = 1
    }

    public static class Cursor
    {
        internal static Texture2D s_Texture;
        internal static Vector2 s_Hotspot;

        public static bool visible { get; set; } = true;

        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
            s_Texture = texture;
            s_Hotspot = hotspot;
        }
    }
}

// Stands in for the Unity engine: Time. The frame runner moves it on by a fixed step per frame;
// inside FixedUpdate time and deltaTime are the fixed-step ones.
namespace UnityEngine
{
    public static class Time
    {
        internal static double s_Time;
        internal static double s_FixedTime;
        internal static float s_DeltaTime;
        internal static bool s_InFixedStep;
        internal static int s_FrameCount;

        public static float time
        {
            get { return (float)(s_InFixedStep ? s_FixedTime : s_Time); }
        }

        public static float deltaTime
        {
            get { return s_InFixedStep ? fixedDeltaTime : s_DeltaTime; }
        }

        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static int frameCount
        {
            get { return s_FrameCount; }
        }
    }
}

// Stands in for the Unity engine: Mathf, float maths helpers.
using System;

namespace UnityEngine
{
    public struct Mathf
    {
        public const float PI = (float)Math.PI;

        public static float Abs(float f) => Math.Abs(f);

        // Radians.
        public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);

        public static float Clamp(float value, float min, float max)
        {
            if (value < min)
            {
                return min;
            }
            return value > max ? max : value;
        }

        public static float Clamp01(float value) => Clamp(value, 0f, 1f);

        // t is clamped to 0..1.
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
    }
}

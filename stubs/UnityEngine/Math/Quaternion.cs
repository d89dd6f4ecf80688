// Stands in for the Unity engine: Quaternion, a rotation; Euler angles turn about Z, then X, then Y.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Stores a rotation as four floats, but AngleAxis, Euler and eulerAngles work in double and
    /// narrow only at the end. Euler and the eulerAngles setter build the same Y * X * Z product.
    /// The getter reads the angles back from the rotation matrix scaled by 2 / squared norm, so a
    /// quaternion that is not of unit length still gives its angles. Rotating a vector with the *
    /// operator assumes unit length.
    /// </summary>
    public struct Quaternion
    {
        const double ToRad = Math.PI / 180.0;
        const double ToDeg = 180.0 / Math.PI;

        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

        // Rotation by angle degrees about axis; identity for a zero axis.
        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            double len = Math.Sqrt((double)axis.x * axis.x + (double)axis.y * axis.y + (double)axis.z * axis.z);
            if (len < 1e-10)
            {
                return identity;
            }
            double h = angle * ToRad * 0.5;
            double s = Math.Sin(h) / len;
            return new Quaternion((float)(axis.x * s), (float)(axis.y * s), (float)(axis.z * s), (float)Math.Cos(h));
        }

        // z degrees about Z, then x about X, then y about Y: Y * X * Z.
        public static Quaternion Euler(float x, float y, float z)
        {
            double hx = x * ToRad * 0.5, hy = y * ToRad * 0.5, hz = z * ToRad * 0.5;
            double cx = Math.Cos(hx), sx = Math.Sin(hx);
            double cy = Math.Cos(hy), sy = Math.Sin(hy);
            double cz = Math.Cos(hz), sz = Math.Sin(hz);
            return new Quaternion(
                (float)(cy * sx * cz + sy * cx * sz),
                (float)(sy * cx * cz - cy * sx * sz),
                (float)(cy * cx * sz - sy * sx * cz),
                (float)(cy * cx * cz + sy * sx * sz));
        }

        public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

        // Read back in degrees, each in [0, 360).
        public Vector3 eulerAngles
        {
            get
            {
                double x = this.x, y = this.y, z = this.z, w = this.w;
                double n = x * x + y * y + z * z + w * w;
                if (n < 1e-20)
                {
                    return Vector3.zero;
                }
                double f = 2.0 / n;
                double r12 = f * (y * z - x * w);
                double ex, ey, ez;
                if (Math.Abs(r12) < 0.999999)
                {
                    ex = Math.Asin(-r12);
                    ey = Math.Atan2(f * (x * z + y * w), 1.0 - f * (x * x + y * y));
                    ez = Math.Atan2(f * (x * y + z * w), 1.0 - f * (x * x + z * z));
                }
                else
                {
                    // Gimbal lock: X is +-90, the Z turn is folded into Y.
                    ex = r12 < 0 ? Math.PI / 2 : -Math.PI / 2;
                    ey = Math.Atan2(-f * (x * z - y * w), 1.0 - f * (y * y + z * z));
                    ez = 0.0;
                }
                return new Vector3(Wrap(ex * ToDeg), Wrap(ey * ToDeg), Wrap(ez * ToDeg));
            }
            set
            {
                this = Euler(value.x, value.y, value.z);
            }
        }

        static float Wrap(double deg)
        {
            float d = (float)(deg % 360.0);
            if (d < 0f)
            {
                d += 360f;
            }
            return d >= 360f ? 0f : d;
        }

        // Spherical interpolation along the shorter arc, t clamped to 0..1.
        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            t = Mathf.Clamp01(t);
            float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
            if (dot < 0f)
            {
                b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
                dot = -dot;
            }
            float wa = 1f - t, wb = t;
            if (dot < 0.9995f)
            {
                double theta = Math.Acos(dot), sin = Math.Sin(theta);
                wa = (float)(Math.Sin((1 - t) * theta) / sin);
                wb = (float)(Math.Sin(t * theta) / sin);
            }
            var q = new Quaternion(a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb);
            float n = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
        }

        public static Quaternion Inverse(Quaternion q)
        {
            float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
            if (n <= 0f)
            {
                return q;
            }
            return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
        }

        // lhs * rhs applies rhs first, then lhs.
        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Vector3 operator *(Quaternion q, Vector3 p)
        {
            float xx = q.x * q.x, yy = q.y * q.y, zz = q.z * q.z;
            float xy = q.x * q.y, xz = q.x * q.z, yz = q.y * q.z;
            float wx = q.w * q.x, wy = q.w * q.y, wz = q.w * q.z;
            return new Vector3(
                (1f - 2f * (yy + zz)) * p.x + 2f * (xy - wz) * p.y + 2f * (xz + wy) * p.z,
                2f * (xy + wz) * p.x + (1f - 2f * (xx + zz)) * p.y + 2f * (yz - wx) * p.z,
                2f * (xz - wy) * p.x + 2f * (yz + wx) * p.y + (1f - 2f * (xx + yy)) * p.z);
        }
    }
}

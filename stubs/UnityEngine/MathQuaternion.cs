// Stand-in for Unity's UnityEngine.Quaternion: real rotation math (x, y, z, w; angles in degrees).
using System;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's Quaternion, this stub has no == or != operator (Unity's compares rotations by
    /// dot product within a tolerance) and no eulerAngles. Its LookRotation has no overload that
    /// defaults upwards to Vector3.up.
    /// </summary>
    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

        // Unity's order: about z, then x, then y.
        public static Quaternion Euler(float x, float y, float z)
        {
            double h = Math.PI / 360.0;
            var qx = new Quaternion((float)Math.Sin(x * h), 0f, 0f, (float)Math.Cos(x * h));
            var qy = new Quaternion(0f, (float)Math.Sin(y * h), 0f, (float)Math.Cos(y * h));
            var qz = new Quaternion(0f, 0f, (float)Math.Sin(z * h), (float)Math.Cos(z * h));
            return qy * qx * qz;
        }

        public static Quaternion Euler(Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            if (axis.sqrMagnitude < 1e-12f)
                return identity;
            Vector3 n = axis.normalized;
            double h = angle * Math.PI / 360.0;
            float sin = (float)Math.Sin(h);
            return new Quaternion(n.x * sin, n.y * sin, n.z * sin, (float)Math.Cos(h));
        }

        // Rotation whose local z points along forward and local y as near upwards as possible.
        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
        {
            if (forward.sqrMagnitude < 1e-12f)
                return identity;
            Vector3 fz = forward.normalized;
            Vector3 rx = Vector3.Cross(upwards, fz);
            if (rx.sqrMagnitude < 1e-12f)
                rx = Vector3.Cross(Math.Abs(fz.y) < 0.9f ? Vector3.up : Vector3.right, fz);
            rx = rx.normalized;
            Vector3 uy = Vector3.Cross(fz, rx);
            return FromAxes(rx, uy, fz);
        }

        // Quaternion of the rotation matrix whose columns are the axes a, b, c.
        private static Quaternion FromAxes(Vector3 a, Vector3 b, Vector3 c)
        {
            float m00 = a.x, m01 = b.x, m02 = c.x;
            float m10 = a.y, m11 = b.y, m12 = c.y;
            float m20 = a.z, m21 = b.z, m22 = c.z;
            float trace = m00 + m11 + m22;
            float s;
            if (trace > 0f)
            {
                s = (float)Math.Sqrt(trace + 1f) * 2f;
                return new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s);
            }
            if (m00 > m11 && m00 > m22)
            {
                s = (float)Math.Sqrt(1f + m00 - m11 - m22) * 2f;
                return new Quaternion(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
            }
            if (m11 > m22)
            {
                s = (float)Math.Sqrt(1f + m11 - m00 - m22) * 2f;
                return new Quaternion((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s);
            }
            s = (float)Math.Sqrt(1f + m22 - m00 - m11) * 2f;
            return new Quaternion((m02 + m20) / s, (m12 + m21) / s, 0.25f * s, (m10 - m01) / s);
        }

        public static Quaternion Inverse(Quaternion q)
        {
            float d = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
            if (d <= 0f)
                return q;
            return new Quaternion(-q.x / d, -q.y / d, -q.z / d, q.w / d);
        }

        public static Quaternion operator *(Quaternion l, Quaternion r)
        {
            return new Quaternion(
                l.w * r.x + l.x * r.w + l.y * r.z - l.z * r.y,
                l.w * r.y + l.y * r.w + l.z * r.x - l.x * r.z,
                l.w * r.z + l.z * r.w + l.x * r.y - l.y * r.x,
                l.w * r.w - l.x * r.x - l.y * r.y - l.z * r.z);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            float x2 = q.x * 2f, y2 = q.y * 2f, z2 = q.z * 2f;
            float xx = q.x * x2, yy = q.y * y2, zz = q.z * z2;
            float xy = q.x * y2, xz = q.x * z2, yz = q.y * z2;
            float wx = q.w * x2, wy = q.w * y2, wz = q.w * z2;
            return new Vector3(
                (1f - (yy + zz)) * v.x + (xy - wz) * v.y + (xz + wy) * v.z,
                (xy + wz) * v.x + (1f - (xx + zz)) * v.y + (yz - wx) * v.z,
                (xz - wy) * v.x + (yz + wx) * v.y + (1f - (xx + yy)) * v.z);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w);
        }
    }
}

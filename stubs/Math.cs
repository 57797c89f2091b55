// Stand-in for the game engine's maths types (UnityEngine): vectors, rotations, colours, Mathf and
// Random, on System.Numerics. Euler angles are degrees, applied z, then x, then y.
using System;
using System.Globalization;
using N = System.Numerics;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

        public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator *(float d, Vector3 a) { return a * d; }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

        public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }

        public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }

        // Turns a toward b and blends their lengths; t is clamped to 0..1.
        public static Vector3 Slerp(Vector3 a, Vector3 b, float t)
        {
            t = Mathf.Clamp01(t);
            float la = a.magnitude, lb = b.magnitude;
            float angle = (float)Math.Acos(Math.Clamp(Dot(a.normalized, b.normalized), -1f, 1f));
            if (la < 1e-5f || lb < 1e-5f || Math.Sin(angle) < 1e-4)
            {
                return a + (b - a) * t;
            }
            Vector3 dir = (a.normalized * (float)Math.Sin((1 - t) * angle) + b.normalized * (float)Math.Sin(t * angle)) / (float)Math.Sin(angle);
            return dir * (la + (lb - la) * t);
        }

        internal N.Vector3 N { get { return new N.Vector3(x, y, z); } }

        internal static Vector3 From(N.Vector3 v) { return new Vector3(v.X, v.Y, v.Z); }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

        N.Quaternion N { get { return new N.Quaternion(x, y, z, w); } }

        static Quaternion From(N.Quaternion q) { return new Quaternion(q.X, q.Y, q.Z, q.W); }

        const float Rad = (float)(Math.PI / 180);

        public static Quaternion Euler(float x, float y, float z)
        {
            return From(System.Numerics.Quaternion.CreateFromYawPitchRoll(y * Rad, x * Rad, z * Rad));
        }

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            return From(System.Numerics.Quaternion.CreateFromAxisAngle(axis.normalized.N, angle * Rad));
        }

        public static Quaternion LookRotation(Vector3 forward)
        {
            if (forward.magnitude < 1e-5f)
            {
                return identity;
            }
            float flat = (float)Math.Sqrt(forward.x * forward.x + forward.z * forward.z);
            return Euler((float)Math.Atan2(-forward.y, flat) / Rad, (float)Math.Atan2(forward.x, forward.z) / Rad, 0);
        }

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            return From(System.Numerics.Quaternion.Slerp(a.N, b.N, Mathf.Clamp01(t)));
        }

        public static Quaternion Inverse(Quaternion q)
        {
            return From(System.Numerics.Quaternion.Inverse(q.N));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return From(a.N * b.N);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            return Vector3.From(System.Numerics.Vector3.Transform(v.N, q.N));
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white { get { return new Color(1, 1, 1, 1); } }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
        }
    }

    public static class Mathf
    {
        public static float Abs(float f) { return Math.Abs(f); }

        public static float Clamp01(float t) { return Math.Clamp(t, 0f, 1f); }

        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }

        public static float SmoothStep(float from, float to, float t)
        {
            t = Clamp01(t);
            t = t * t * (3f - 2f * t);
            return from + (to - from) * t;
        }

        public static float Min(params float[] values) { return values.Length == 0 ? 0 : System.Linq.Enumerable.Min(values); }
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        // The upper bound is exclusive.
        public static int Range(int min, int max) { return min < max ? random.Next(min, max) : min; }
    }
}

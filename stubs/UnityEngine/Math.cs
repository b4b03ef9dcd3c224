// Stand-in for the Unity engine's API: vectors, quaternions, Mathf and Random, with System.Numerics doing the math.
using System;
using System.Globalization;
using N = System.Numerics;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 down => new Vector3(0, -1, 0);
        public static Vector3 left => new Vector3(-1, 0, 0);
        /// <summary>
        /// Internal here, as is Quaternion.Euler, so game code cannot call either, while Unity
        /// makes both public.
        /// </summary>
        internal static Vector3 forward => new Vector3(0, 0, 1);

        public static Vector3 operator *(Vector3 a, float d) => From(ToNumerics(a) * d);
        public static Vector3 operator +(Vector3 a, Vector3 b) => From(ToNumerics(a) + ToNumerics(b));
        public static Vector3 operator -(Vector3 a, Vector3 b) => From(ToNumerics(a) - ToNumerics(b));

        internal static N.Vector3 ToNumerics(Vector3 v) => new N.Vector3(v.x, v.y, v.z);
        internal static Vector3 From(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public static Quaternion identity => From(N.Quaternion.Identity);

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            return From(N.Quaternion.CreateFromAxisAngle(N.Vector3.Normalize(Vector3.ToNumerics(axis)), angle * Mathf.Deg2Rad));
        }

        public static Quaternion operator *(Quaternion lhs, Quaternion rhs) => From(ToNumerics(lhs) * ToNumerics(rhs));
        public static Vector3 operator *(Quaternion rotation, Vector3 point) => Vector3.From(N.Vector3.Transform(Vector3.ToNumerics(point), ToNumerics(rotation)));

        internal static Quaternion Inverse(Quaternion rotation) => From(N.Quaternion.Inverse(ToNumerics(rotation)));

        // The engine's order: z first, then x, then y.
        internal static Quaternion Euler(float x, float y, float z)
        {
            return AngleAxis(y, Vector3.up) * AngleAxis(x, new Vector3(1, 0, 0)) * AngleAxis(z, Vector3.forward);
        }

        internal Vector3 eulerAngles
        {
            get
            {
                float pitch = MathF.Asin(Math.Clamp(-2 * (y * z - w * x), -1f, 1f));
                float yaw = MathF.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
                float roll = MathF.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
                return new Vector3(Degrees(pitch), Degrees(yaw), Degrees(roll));
            }
        }

        static float Degrees(float radians) => (radians / Mathf.Deg2Rad % 360 + 360) % 360;
        static N.Quaternion ToNumerics(Quaternion q) => new N.Quaternion(q.x, q.y, q.z, q.w);
        static Quaternion From(N.Quaternion q) => new Quaternion { x = q.X, y = q.Y, z = q.Z, w = q.W };
    }

    public static class Mathf
    {
        internal const float Deg2Rad = MathF.PI / 180;

        public static int RoundToInt(float f) => (int)MathF.Round(f);
        public static float Sin(float f) => MathF.Sin(f);
        public static float Abs(float f) => MathF.Abs(f);
        public static float Pow(float f, float p) => MathF.Pow(f, p);
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        // The maximum is excluded, as the engine's int overload does.
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }
}

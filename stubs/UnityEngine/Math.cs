// Stand-in for the Unity engine: vectors, quaternions (handed on to System.Numerics), Mathf,
// Random, Rect and Ray.
using System;
using Numerics = System.Numerics;

namespace UnityEngine {
    public struct Vector2 {
        public float x;
        public float y;

        public Vector2(float x, float y) {
            this.x = x;
            this.y = y;
        }

        public override string ToString() {
            return "(" + x.ToString("0.##") + ", " + y.ToString("0.##") + ")";
        }
    }

    public struct Vector3 {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z) {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public static Vector3 right { get { return new Vector3(1, 0, 0); } }
        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

        public float magnitude { get { return (float) Math.Sqrt(x * x + y * y + z * z); } }

        public Vector3 normalized {
            get {
                var length = magnitude;
                return length > 1e-5f ? this / length : zero;
            }
        }

        public static Vector3 Scale(Vector3 a, Vector3 b) {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) {
            return LerpUnclamped(a, b, Mathf.Clamp01(t));
        }

        public static Vector3 LerpUnclamped(Vector3 a, Vector3 b, float t) {
            return a + (b - a) * t;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator *(float d, Vector3 a) { return a * d; }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

        /// <summary>As in Unity, vectors closer than 1e-5 count as equal.</summary>
        public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

        public override bool Equals(object other) { return other is Vector3 && this == (Vector3) other; }
        public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() << 2 ^ z.GetHashCode() >> 2; }

        public override string ToString() {
            return "(" + x.ToString("0.##") + ", " + y.ToString("0.##") + ", " + z.ToString("0.##") + ")";
        }

        internal Numerics.Vector3 ToNumerics() { return new Numerics.Vector3(x, y, z); }
        internal static Vector3 From(Numerics.Vector3 v) { return new Vector3(v.X, v.Y, v.Z); }
    }

    public struct Quaternion {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w) {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        internal Quaternion(Numerics.Quaternion q) : this(q.X, q.Y, q.Z, q.W) {
        }

        internal Numerics.Quaternion ToNumerics() { return new Numerics.Quaternion(x, y, z, w); }

        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

        /// <summary>Unity's order: z first, then x, then y, as yaw-pitch-roll in System.Numerics.</summary>
        public static Quaternion Euler(float x, float y, float z) {
            return new Quaternion(Numerics.Quaternion.CreateFromYawPitchRoll(y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad));
        }

        public static Quaternion Euler(Vector3 angles) {
            return Euler(angles.x, angles.y, angles.z);
        }

        public static Quaternion AngleAxis(float angle, Vector3 axis) {
            return new Quaternion(Numerics.Quaternion.CreateFromAxisAngle(axis.normalized.ToNumerics(), angle * Mathf.Deg2Rad));
        }

        public static Quaternion Lerp(Quaternion a, Quaternion b, float t) {
            return new Quaternion(Numerics.Quaternion.Lerp(a.ToNumerics(), b.ToNumerics(), Mathf.Clamp01(t)));
        }

        public static Quaternion Inverse(Quaternion q) {
            return new Quaternion(Numerics.Quaternion.Inverse(q.ToNumerics()));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) {
            return new Quaternion(a.ToNumerics() * b.ToNumerics());
        }

        public static Vector3 operator *(Quaternion q, Vector3 v) {
            return Vector3.From(Numerics.Vector3.Transform(v.ToNumerics(), q.ToNumerics()));
        }

        /// <summary>Angles in 0..360, read back in the order that Euler applies them.</summary>
        public Vector3 eulerAngles {
            get {
                var m12 = 2 * (y * z - w * x);
                var ax = (float) Math.Asin(Mathf.Clamp(-m12, -1, 1));
                var ay = (float) Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
                var az = (float) Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
                return new Vector3(Degrees(ax), Degrees(ay), Degrees(az));
            }
        }

        private static float Degrees(float radians) {
            // Rounds to four decimal places, unlike Unity, which returns the angle unrounded.
            var degrees = (float) Math.Round(radians * Mathf.Rad2Deg, 4) + 0f;
            return degrees < 0 ? degrees + 360 : degrees;
        }

        public override string ToString() {
            return eulerAngles.ToString();
        }
    }

    public static class Mathf {
        public const float PI = (float) Math.PI;
        public const float Deg2Rad = PI / 180;
        public const float Rad2Deg = 180 / PI;

        public static float Abs(float f) { return Math.Abs(f); }
        public static int Max(int a, int b) { return Math.Max(a, b); }
        public static float Clamp(float value, float min, float max) { return Math.Max(min, Math.Min(max, value)); }
        public static float Clamp01(float value) { return Clamp(value, 0, 1); }
    }

    public static class Random {
        private static readonly System.Random random = new System.Random();

        public static float Range(float min, float max) {
            // max itself is never returned, unlike Unity, whose float Range includes both ends.
            return min + (float) random.NextDouble() * (max - min);
        }
    }

    public struct Rect {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height) {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public struct Ray {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction) {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }
}

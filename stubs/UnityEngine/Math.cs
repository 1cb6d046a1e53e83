// A plain stand-in for the Unity engine, written for this game: vectors, angles, colours and maths.
using System;

namespace UnityEngine {
    /// <summary>
    /// Vector2 and Vector3 here define no == or !=, unlike Unity's, which compare within a small
    /// tolerance.
    /// </summary>
    public struct Vector2 {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public float magnitude => (float)Math.Sqrt(x * x + y * y);
        public Vector2 normalized => magnitude > 1e-5f ? this / magnitude : zero;
        public static float Dot(Vector2 a, Vector2 b) => a.x * b.x + a.y * b.y;
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float f) => new Vector2(a.x * f, a.y * f);
        public static Vector2 operator /(Vector2 a, float f) => new Vector2(a.x / f, a.y / f);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
        public override string ToString() => $"({x:0.00}, {y:0.00})";
    }

    public struct Vector3 {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;
        public void Set(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
        public static Vector3 operator /(Vector3 a, float f) => new Vector3(a.x / f, a.y / f, a.z / f);
        /// <summary>
        /// Prints only x and y, while Unity's Vector3 also shows z.
        /// </summary>
        public override string ToString() => $"({x:0.00}, {y:0.00})";
    }

    public struct Quaternion {
        /// <summary>
        /// Holds a single angle about z, where Unity's Quaternion has four components.
        /// </summary>
        internal float z;
        internal Quaternion(float z) => this.z = z;
        public static Quaternion identity => new Quaternion(0);
    }

    public struct Color {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1);
        public override string ToString() => $"({r:0.00}, {g:0.00}, {b:0.00}, {a:0.00})";
    }

    public static class Mathf {
        public const float Rad2Deg = (float)(180 / Math.PI);
        public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
        public static float Clamp01(float v) => Clamp(v, 0, 1);
        public static float Round(float v) => (float)Math.Round(v, MidpointRounding.ToEven);
        public static int FloorToInt(float v) => (int)Math.Floor(v);
        public static float Max(float a, float b) => Math.Max(a, b);
        public static float Abs(float v) => Math.Abs(v);
        public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
    }

    public static class Random {
        static readonly System.Random random = new System.Random();
        /// <summary>
        /// NextDouble never reaches 1, while Unity's Random.value can return 1.
        /// </summary>
        public static float value => (float)random.NextDouble();
    }
}

// Stand-in for the Unity engine (UnityEngine): vectors, colours, rectangles and Mathf. Like the
// engine's, these are not marked serializable for BinaryFormatter.
using System;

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

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;

        public static readonly Vector3 zero = new Vector3(0, 0, 0);
        public static readonly Vector3 one = new Vector3(1, 1, 1);

        public Vector3(float x, float y) : this(x, y, 0) { }

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);

        internal Vector3 Inverse() => new Vector3(1 / x, 1 / y, 1 / z);

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);

        /// <summary>
        /// Values print with up to two decimals and trailing zeros dropped, so (1, 2.5, 0); Unity
        /// prints a fixed two decimals, as (1.00, 2.50, 0.00).
        /// </summary>
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public struct Vector4
    {
        public float x, y, z, w;

        public static readonly Vector4 one = new Vector4(1, 1, 1, 1);

        public Vector4(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Vector4 MoveTowards(Vector4 current, Vector4 target, float maxDistanceDelta)
        {
            Vector4 d = new Vector4(target.x - current.x, target.y - current.y, target.z - current.z, target.w - current.w);
            float distance = (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z + d.w * d.w);
            if (distance <= maxDistanceDelta || distance == 0)
                return target;
            float f = maxDistanceDelta / distance;
            return new Vector4(current.x + d.x * f, current.y + d.y * f, current.z + d.z * f, current.w + d.w * f);
        }

        public static implicit operator Color(Vector4 v) => new Color(v.x, v.y, v.z, v.w);
        public static implicit operator Vector4(Color c) => new Vector4(c.r, c.g, c.b, c.a);
    }

    public struct Color
    {
        public float r, g, b, a;

        public static readonly Color white = new Color(1, 1, 1, 1);
        public static readonly Color clear = new Color(0, 0, 0, 0);

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public Vector2 size => new Vector2(width, height);
    }

    public static class Mathf
    {
        /// <summary>
        /// When min is greater than max, this stub always gives min. Unity's Clamp gives min only
        /// for a value below min, and max for any other value.
        /// </summary>
        public static float Clamp(float value, float min, float max) => Math.Max(min, Math.Min(max, value));
        public static float Clamp01(float value) => Clamp(value, 0, 1);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
    }
}

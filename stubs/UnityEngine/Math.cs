// Stand-in for the Unity engine's value types and math helpers (Vector2, Vector3, Quaternion, Color,
// Rect, Bounds, Ray, LayerMask, Mathf, Random).
using System;

namespace UnityEngine
{
    /// <summary>
    /// Equals goes through the approximate ==, so two vectors within 1e-5 are equal here, unlike
    /// Unity, whose Equals compares the components exactly.
    /// </summary>
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public float magnitude
        {
            get { return (float)Math.Sqrt(x * x + y * y); }
        }

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

        public override string ToString()
        {
            return string.Format("({0:F2}, {1:F2})", x, y);
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);

        public float magnitude
        {
            get { return (float)Math.Sqrt(x * x + y * y + z * z); }
        }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Mathf.Clamp(t, 0, 1);
            return a + (b - a) * t;
        }

        public static Vector3 LerpUnclamped(Vector3 a, Vector3 b, float t) => a + (b - a) * t;
        public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

        public override bool Equals(object o)
        {
            return o is Vector3 v && this == v;
        }

        public override int GetHashCode()
        {
            return (x, y, z).GetHashCode();
        }

        public override string ToString()
        {
            return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z);
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        Vector3 euler;

        public static Quaternion identity => new Quaternion { w = 1 };

        /// <summary>
        /// This returns only the angles that were passed to Euler, unlike Unity, which works them
        /// out from x, y, z and w, so identity and any product of two rotations give zero.
        /// </summary>
        public Vector3 eulerAngles
        {
            get { return euler; }
        }

        // Unity's order: around z, then x, then y.
        public static Quaternion Euler(Vector3 e)
        {
            var r = e * (float)(Math.PI / 360);
            Quaternion Axis(float a, int i) => new Quaternion { x = i == 0 ? (float)Math.Sin(a) : 0, y = i == 1 ? (float)Math.Sin(a) : 0, z = i == 2 ? (float)Math.Sin(a) : 0, w = (float)Math.Cos(a) };
            var q = Axis(r.y, 1) * Axis(r.x, 0) * Axis(r.z, 2);
            q.euler = e;
            return q;
        }

        public static Quaternion Euler(float x, float y, float z) => Euler(new Vector3(x, y, z));

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion
            {
                w = a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z,
                x = a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                y = a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                z = a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w
            };
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var u = new Vector3(q.x, q.y, q.z);
            var t = Vector3.Cross(u, v) * 2;
            return v + t * q.w + Vector3.Cross(u, t);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1, 1, 1);

        public override string ToString()
        {
            return string.Format("RGBA({0:F2}, {1:F2}, {2:F2}, {3:F2})", r, g, b, a);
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
    }

    public struct Bounds
    {
        public Vector3 center, size;
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static int FloorToInt(float f) => (int)Math.Floor(f);
        public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;

        // A critically damped spring towards target that reaches it in about smoothTime.
        public static float SmoothDamp(float current, float target, ref float velocity, float smoothTime)
        {
            // Unlike Unity's SmoothDamp, this one takes no maxSpeed or deltaTime argument and does
            // not stop the value from going past the target.
            float w = 2 / Math.Max(0.0001f, smoothTime), dt = Time.deltaTime, c = current - target;
            float k = velocity + w * c, e = (float)Math.Exp(-w * dt);
            velocity = (velocity - w * k * dt) * e;
            return target + (c + k * dt) * e;
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static float value
        {
            // System.Random.NextDouble never gives 1, unlike Unity, whose value may be 1.
            get { return (float)random.NextDouble(); }
        }

        public static int Range(int min, int max) => random.Next(min, max);
    }
}

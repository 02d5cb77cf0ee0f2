// Stand-in for the Unity engine: vectors, rotations, colours, bounds, rays and random numbers, with
// Unity's conventions (left-handed axes, degrees, Euler angles applied z, then x, then y).
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public static readonly Vector2 zero = new Vector2 (0, 0);

        public Vector2 (float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public static readonly Vector3 zero = new Vector3 (0, 0, 0);
        public static readonly Vector3 up = new Vector3 (0, 1, 0);
        public static readonly Vector3 down = new Vector3 (0, -1, 0);
        public static readonly Vector3 left = new Vector3 (-1, 0, 0);
        public static readonly Vector3 right = new Vector3 (1, 0, 0);
        public static readonly Vector3 forward = new Vector3 (0, 0, 1);
        public static readonly Vector3 back = new Vector3 (0, 0, -1);

        public Vector3 (float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        /// <summary>
        /// Any index other than 0 or 1 gives z in this stub, while Unity throws
        /// IndexOutOfRangeException for an index outside 0 to 2.
        /// </summary>
        public float this[int i] { get { return i == 0 ? x : i == 1 ? y : z; } }
        public float magnitude { get { return (float)Math.Sqrt (x * x + y * y + z * z); } }
        public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }

        public void Normalize ()
        {
            this = normalized;
        }

        public static Vector3 Normalize (Vector3 v)
        {
            return v.normalized;
        }

        public static float Distance (Vector3 a, Vector3 b)
        {
            return (a - b).magnitude;
        }

        public static float Dot (Vector3 a, Vector3 b)
        {
            return a.x * b.x + a.y * b.y + a.z * b.z;
        }

        public static Vector3 Cross (Vector3 a, Vector3 b)
        {
            return new Vector3 (a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }

        /// <summary>Turns a toward b by the fraction t of the angle between them, and blends their lengths.</summary>
        public static Vector3 Slerp (Vector3 a, Vector3 b, float t)
        {
            t = Math.Max (0.0f, Math.Min (1.0f, t));
            float ma = a.magnitude, mb = b.magnitude;
            if (ma < 1e-6f || mb < 1e-6f) return a + (b - a) * t;
            Vector3 na = a / ma, nb = b / mb;
            float dot = Math.Max (-1.0f, Math.Min (1.0f, Dot (na, nb)));
            Vector3 side = nb - na * dot;
            if (side.magnitude < 1e-6f) {
                if (dot > 0) return a + (b - a) * t;
                side = Cross (na, Math.Abs (na.y) < 0.9f ? up : right);
            }
            double angle = Math.Acos (dot) * t;
            return (na * (float)Math.Cos (angle) + side.normalized * (float)Math.Sin (angle)) * (ma + (mb - ma) * t);
        }

        public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator - (Vector3 a) { return new Vector3 (-a.x, -a.y, -a.z); }
        public static Vector3 operator * (Vector3 a, float f) { return new Vector3 (a.x * f, a.y * f, a.z * f); }
        public static Vector3 operator * (float f, Vector3 a) { return a * f; }
        public static Vector3 operator / (Vector3 a, float f) { return new Vector3 (a.x / f, a.y / f, a.z / f); }
    }

    public struct Quaternion
    {
        const float Deg = (float)(180.0 / Math.PI);
        public float x, y, z, w;
        public static readonly Quaternion identity = new Quaternion (0, 0, 0, 1);

        public Quaternion (float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public Vector3 eulerAngles
        {
            get {
                float pitch = (float)Math.Asin (Math.Max (-1.0f, Math.Min (1.0f, -2 * (y * z - w * x))));
                float yaw = (float)Math.Atan2 (2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
                float roll = (float)Math.Atan2 (2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
                return new Vector3 (Wrap (pitch * Deg), Wrap (yaw * Deg), Wrap (roll * Deg));
            }
            set { this = Euler (value); }
        }

        static float Wrap (float angle)
        {
            return (angle % 360 + 360) % 360;
        }

        static Quaternion Axis (float degrees, Vector3 axis)
        {
            double half = degrees / Deg / 2;
            Vector3 v = axis * (float)Math.Sin (half);
            return new Quaternion (v.x, v.y, v.z, (float)Math.Cos (half));
        }

        public static Quaternion Euler (Vector3 euler)
        {
            return Axis (euler.y, Vector3.up) * Axis (euler.x, Vector3.right) * Axis (euler.z, Vector3.forward);
        }

        public static Quaternion Euler (float x, float y, float z)
        {
            return Euler (new Vector3 (x, y, z));
        }

        public static Quaternion Inverse (Quaternion q)
        {
            return new Quaternion (-q.x, -q.y, -q.z, q.w);
        }

        static Quaternion Normalized (Quaternion q)
        {
            float m = (float)Math.Sqrt (q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return new Quaternion (q.x / m, q.y / m, q.z / m, q.w / m);
        }

        public static Quaternion FromToRotation (Vector3 from, Vector3 to)
        {
            Vector3 a = from.normalized, b = to.normalized;
            float dot = Vector3.Dot (a, b);
            if (dot < -0.999999f) {
                Vector3 axis = Vector3.Cross (a, Math.Abs (a.y) < 0.9f ? Vector3.up : Vector3.right).normalized;
                return new Quaternion (axis.x, axis.y, axis.z, 0);
            }
            Vector3 c = Vector3.Cross (a, b);
            return Normalized (new Quaternion (c.x, c.y, c.z, 1 + dot));
        }

        /// <summary>The rotation that looks along forward with the world's up kept up.</summary>
        public static Quaternion LookRotation (Vector3 forward)
        {
            if (forward.magnitude < 1e-6f) return identity;
            Vector3 f = forward.normalized;
            return Euler (-(float)Math.Asin (f.y) * Deg, (float)Math.Atan2 (f.x, f.z) * Deg, 0);
        }

        public static Quaternion Lerp (Quaternion a, Quaternion b, float t)
        {
            t = Math.Max (0.0f, Math.Min (1.0f, t));
            float sign = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0 ? -1 : 1;
            return Normalized (new Quaternion (a.x + (sign * b.x - a.x) * t, a.y + (sign * b.y - a.y) * t,
                                               a.z + (sign * b.z - a.z) * t, a.w + (sign * b.w - a.w) * t));
        }

        public static Quaternion operator * (Quaternion a, Quaternion b)
        {
            return new Quaternion (a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                                   a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                                   a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                                   a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Vector3 operator * (Quaternion q, Vector3 v)
        {
            Vector3 u = new Vector3 (q.x, q.y, q.z);
            Vector3 t = Vector3.Cross (u, v) * 2;
            return v + t * q.w + Vector3.Cross (u, t);
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public static readonly Color red = new Color (1, 0, 0, 1);
        public static readonly Color green = new Color (0, 1, 0, 1);

        public Color (float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        /// <summary>
        /// Equality here compares the four fields exactly, while Unity's Color equality compares
        /// the colours as Vector4 values and counts nearly equal colours as equal.
        /// </summary>
        public static bool operator == (Color p, Color q) { return p.Equals (q); }
        public static bool operator != (Color p, Color q) { return !p.Equals (q); }
        public override bool Equals (object o) { return base.Equals (o); }
        public override int GetHashCode () { return base.GetHashCode (); }
    }

    public struct Bounds
    {
        public Vector3 center, extents;

        public Bounds (Vector3 center, Vector3 size)
        {
            this.center = center;
            extents = size / 2;
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray (Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Transform transform;
        public Vector3 point, normal;
        public float distance;
    }

    /// <summary>
    /// An empty struct in this stub, carrying no layers, while Unity's LayerMask holds an int bit
    /// mask of layers.
    /// </summary>
    public struct LayerMask
    {
    }

    public static class Random
    {
        static System.Random random = new System.Random ();

        /// <summary>From min up to max, max excluded.</summary>
        public static int Range (int min, int max)
        {
            // System.Random.Next throws ArgumentOutOfRangeException when min is greater than max,
            // while Unity's Random.Range returns a number in that case without throwing.
            return random.Next (min, max);
        }
    }
}

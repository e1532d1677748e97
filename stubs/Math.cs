// Stand-in for the Unity engine: vectors, colours, bounds, layer masks and the Mathf and Random helpers.
using System;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 zero => new Vector2(0f, 0f);
        public static Vector2 right => new Vector2(1f, 0f);

        public float sqrMagnitude => x * x + y * y;
        public float magnitude => (float)Math.Sqrt(sqrMagnitude);
        public Vector2 normalized => magnitude > 1e-5f ? this / magnitude : zero;
        public void Normalize() => this = normalized;

        public static float Distance(Vector2 a, Vector2 b) => (a - b).magnitude;

        public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta)
        {
            Vector2 delta = target - current;
            float distance = delta.magnitude;
            return distance <= maxDistanceDelta || distance == 0f ? target : current + delta / distance * maxDistanceDelta;
        }

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator -(Vector2 a) => new Vector2(-a.x, -a.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator *(float d, Vector2 a) => a * d;
        public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero => new Vector3(0f, 0f, 0f);
        public static Vector3 up => new Vector3(0f, 1f, 0f);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        // A critically damped spring per axis, reaching the target in about smoothTime without overshoot.
        public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime)
        {
            float vx = currentVelocity.x, vy = currentVelocity.y, vz = currentVelocity.z;
            var result = new Vector3(Damp(current.x, target.x, ref vx, smoothTime),
                Damp(current.y, target.y, ref vy, smoothTime), Damp(current.z, target.z, ref vz, smoothTime));
            currentVelocity = new Vector3(vx, vy, vz);
            return result;
        }

        private static float Damp(float current, float target, ref float velocity, float smoothTime)
        {
            float dt = Time.deltaTime;
            float omega = 2f / Math.Max(0.0001f, smoothTime);
            float k = omega * dt;
            float decay = 1f / (1f + k + 0.48f * k * k + 0.235f * k * k * k);
            float offset = current - target;
            float push = (velocity + omega * offset) * dt;
            velocity = (velocity - omega * push) * decay;
            float result = target + (offset + push) * decay;
            if ((target - current > 0f) == (result > target))
            {
                velocity = 0f;
                return target;
            }
            return result;
        }

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public Color(float r, float g, float b) : this(r, g, b, 1f) { }

        public static Color white => new Color(1f, 1f, 1f, 1f);
    }

    public struct Bounds
    {
        public Vector3 center, size;

        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }

        public Vector3 min => center - size * 0.5f;
        public Vector3 max => center + size * 0.5f;
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static float Clamp01(float value) => Clamp(value, 0f, 1f);
        public static float Min(float a, float b) => a < b ? a : b;
        public static float Max(float a, float b) => a > b ? a : b;
        public static int RoundToInt(float f) => (int)Math.Round(f);

        public static float MoveTowards(float current, float target, float maxDelta) =>
            Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;

        public static bool Approximately(float a, float b) =>
            Math.Abs(b - a) < Math.Max(1e-6f * Math.Max(Math.Abs(a), Math.Abs(b)), float.Epsilon * 8f);

        // Gradient noise on a unit grid, smooth between grid points, roughly in 0..1.
        private static readonly int[] perm = Shuffled();

        private static int[] Shuffled()
        {
            var rng = new System.Random(1);
            int[] p = Enumerable.Range(0, 256).OrderBy(_ => rng.Next()).ToArray();
            return p.Concat(p).ToArray();
        }

        public static float PerlinNoise(float x, float y)
        {
            float fx = (float)Math.Floor(x), fy = (float)Math.Floor(y);
            int xi = (int)fx & 255, yi = (int)fy & 255;
            float dx = x - fx, dy = y - fy;
            float u = dx * dx * dx * (dx * (dx * 6f - 15f) + 10f), v = dy * dy * dy * (dy * (dy * 6f - 15f) + 10f);
            float bottom = Lerp(Grad(perm[perm[xi] + yi], dx, dy), Grad(perm[perm[xi + 1] + yi], dx - 1f, dy), u);
            float top = Lerp(Grad(perm[perm[xi] + yi + 1], dx, dy - 1f), Grad(perm[perm[xi + 1] + yi + 1], dx - 1f, dy - 1f), u);
            return 0.5f + 0.5f * Lerp(bottom, top, v);
        }

        private static float Lerp(float a, float b, float t) => a + (b - a) * t;
        private static float Grad(int hash, float x, float y) => ((hash & 1) == 0 ? x : -x) + ((hash & 2) == 0 ? y : -y);
    }

    public static class Random
    {
        internal static System.Random rng = new System.Random(0);

        public static float value => (float)rng.NextDouble();
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + value * (maxInclusive - minInclusive);

        public static Vector2 insideUnitCircle
        {
            get
            {
                while (true)
                {
                    var point = new Vector2(Range(-1f, 1f), Range(-1f, 1f));
                    if (point.sqrMagnitude <= 1f) return point;
                }
            }
        }
    }
}

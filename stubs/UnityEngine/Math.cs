// Stand-in for Unity's maths types (Vector2, Vector3, Quaternion, Mathf, Random, Color, Bounds, Ray,
// Keyframe, AnimationCurve): only what the game's scripts call, computed as Unity documents it.
using System;
using System.Globalization;
using System.Linq;

namespace UnityEngine;

// ==/!= compare approximately, as in Unity; Equals stays exact.
#pragma warning disable CS0660, CS0661

[Serializable]
public struct Vector2
{
    public float x;
    public float y;

    public Vector2(float x, float y) => (this.x, this.y) = (x, y);

    public static Vector2 zero => new Vector2(0f, 0f);
    public static Vector2 one => new Vector2(1f, 1f);
    public float sqrMagnitude => x * x + y * y;
    public float magnitude => (float)Math.Sqrt(sqrMagnitude);
    public Vector2 normalized => magnitude > 1e-5f ? this / magnitude : zero;

    public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
    public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
    public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
    public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
    public static bool operator ==(Vector2 a, Vector2 b) => (a - b).sqrMagnitude < 1e-10f;
    public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

    public override string ToString() => "(" + Mathf.F(x) + ", " + Mathf.F(y) + ")";
}

[Serializable]
public struct Vector3
{
    public float x;
    public float y;
    public float z;

    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);
    public Vector3(float x, float y) => (this.x, this.y, z) = (x, y, 0f);

    public static Vector3 zero => new Vector3(0f, 0f, 0f);
    public static Vector3 one => new Vector3(1f, 1f, 1f);
    public static Vector3 up => new Vector3(0f, 1f, 0f);
    public static Vector3 down => new Vector3(0f, -1f, 0f);
    public static Vector3 left => new Vector3(-1f, 0f, 0f);
    public static Vector3 right => new Vector3(1f, 0f, 0f);
    public static Vector3 forward => new Vector3(0f, 0f, 1f);
    public static Vector3 back => new Vector3(0f, 0f, -1f);
    public float sqrMagnitude => x * x + y * y + z * z;
    public float magnitude => (float)Math.Sqrt(sqrMagnitude);
    public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

    public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
    public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
    public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);
    public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public static Vector3 operator *(float d, Vector3 a) => new Vector3(a.x * d, a.y * d, a.z * d);
    public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
    public static bool operator ==(Vector3 a, Vector3 b) => (a - b).sqrMagnitude < 1e-10f;
    public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

    public override string ToString() => "(" + Mathf.F(x) + ", " + Mathf.F(y) + ", " + Mathf.F(z) + ")";
}

[Serializable]
public struct Quaternion
{
    public float x;
    public float y;
    public float z;
    public float w;

    public Quaternion(float x, float y, float z, float w) => (this.x, this.y, this.z, this.w) = (x, y, z, w);

    public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

    public static Quaternion AngleAxis(float angle, Vector3 axis)
    {
        Vector3 n = axis.normalized;
        double half = angle * Mathf.Deg2Rad * 0.5;
        float s = (float)Math.Sin(half);
        return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(half));
    }

    // Unity's order: about z, then x, then y.
    public static Quaternion Euler(float x, float y, float z)
    {
        return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
    }

    public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

    // Each angle in 0..360; x comes back in -90..90 (as 270..360 and 0..90).
    public Vector3 eulerAngles
    {
        get
        {
            Quaternion q = Normalized(this);
            double r12 = 2.0 * (q.y * q.z - q.w * q.x);
            double ex, ey, ez = 0;
            if (Math.Abs(r12) >= 0.99999)
            {
                ex = r12 < 0 ? Math.PI / 2 : -Math.PI / 2;
                ey = Math.Atan2(-2.0 * (q.x * q.z - q.w * q.y), 1.0 - 2.0 * (q.y * q.y + q.z * q.z));
            }
            else
            {
                ex = Math.Asin(-r12);
                ey = Math.Atan2(2.0 * (q.x * q.z + q.w * q.y), 1.0 - 2.0 * (q.x * q.x + q.y * q.y));
                ez = Math.Atan2(2.0 * (q.x * q.y + q.w * q.z), 1.0 - 2.0 * (q.x * q.x + q.z * q.z));
            }
            return new Vector3(Degrees360(ex), Degrees360(ey), Degrees360(ez));
        }
        set => this = Euler(value);
    }

    static float Degrees360(double radians)
    {
        float d = Mathf.Repeat((float)(radians * (180.0 / Math.PI)), 360f);
        return d >= 360f ? 0f : d;
    }

    public static Quaternion LookRotation(Vector3 forward) => LookRotation(forward, Vector3.up);

    // Forward along forward, and up as near upwards as that allows.
    public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
    {
        Vector3 f = forward.normalized;
        if (f == Vector3.zero)
        {
            Debug.Log("Look rotation viewing vector is zero");
            return identity;
        }
        Quaternion q = Euler((float)-Math.Asin(f.y) * Mathf.Rad2Deg, (float)Math.Atan2(f.x, f.z) * Mathf.Rad2Deg, 0f);
        Vector3 right = Vector3.Cross(upwards, f);
        if (right.sqrMagnitude < 1e-12f)
            return q;
        // Then rolled about forward to bring its up onto the wanted one.
        Vector3 up = Vector3.Cross(f, right.normalized), current = q * Vector3.up;
        float roll = (float)Math.Atan2(Vector3.Dot(Vector3.Cross(current, up), f), Vector3.Dot(current, up)) * Mathf.Rad2Deg;
        return q * AngleAxis(roll, Vector3.forward);
    }

    public static Quaternion Inverse(Quaternion q)
    {
        float n = Dot(q, q);
        return n > 0f ? new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n) : identity;
    }

    public static float Dot(Quaternion a, Quaternion b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;

    static Quaternion Normalized(Quaternion q)
    {
        float n = (float)Math.Sqrt(Dot(q, q));
        return n > 0f ? new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n) : identity;
    }

    public static Quaternion operator *(Quaternion a, Quaternion b)
    {
        return new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
            a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
    }

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        Vector3 u = new Vector3(q.x, q.y, q.z);
        Vector3 t = 2f * Vector3.Cross(u, v);
        return v + q.w * t + Vector3.Cross(u, t);
    }

    public static bool operator ==(Quaternion a, Quaternion b) => Dot(a, b) > 0.999999f;
    public static bool operator !=(Quaternion a, Quaternion b) => !(a == b);

    public override string ToString() => "(" + Mathf.F(x) + ", " + Mathf.F(y) + ", " + Mathf.F(z) + ", " + Mathf.F(w) + ")";
}

public static class Mathf
{
    public const float PI = (float)Math.PI;
    public const float Infinity = float.PositiveInfinity;
    public const float Deg2Rad = PI / 180f;
    public const float Rad2Deg = 180f / PI;
    public static readonly float Epsilon = float.Epsilon;

    internal static string F(float v) => v.ToString("F2", CultureInfo.InvariantCulture);

    public static float Abs(float f) => Math.Abs(f);
    public static float Max(float a, float b) => a > b ? a : b;
    public static float Min(float a, float b) => a < b ? a : b;
    public static float Sqrt(float f) => (float)Math.Sqrt(f);
    public static float Sin(float f) => (float)Math.Sin(f);
    public static float Cos(float f) => (float)Math.Cos(f);
    public static int CeilToInt(float f) => (int)Math.Ceiling(f);
    public static int FloorToInt(float f) => (int)Math.Floor(f);
    public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
    public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
    public static float Clamp01(float value) => Clamp(value, 0f, 1f);
    public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
    public static bool Approximately(float a, float b) => Math.Abs(b - a) < Max(1e-6f * Max(Math.Abs(a), Math.Abs(b)), Epsilon * 8f);
    public static float Repeat(float t, float length) => Clamp(t - (float)Math.Floor(t / length) * length, 0f, length);

    public static float DeltaAngle(float current, float target)
    {
        float delta = Repeat(target - current, 360f);
        return delta > 180f ? delta - 360f : delta;
    }

    public static float MoveTowardsAngle(float current, float target, float maxDelta)
    {
        float delta = DeltaAngle(current, target);
        if (-maxDelta < delta && delta < maxDelta)
            return target;
        return current + Math.Sign(delta) * maxDelta;
    }

    // Gradient noise on the integer lattice, mapped to 0..1 (0.5 at lattice points).
    static readonly byte[] perm = Permutation();

    static byte[] Permutation()
    {
        byte[] p = Enumerable.Range(0, 256).Select(i => (byte)i).ToArray();
        new System.Random(7).Shuffle(p);
        return p.Concat(p).ToArray();
    }

    static double Grad(int hash, double x, double y)
    {
        double gx = (hash & 7) < 4 ? ((hash & 1) == 0 ? 1 : -1) : (hash & 7) < 6 ? ((hash & 1) == 0 ? 1 : -1) : 0;
        double gy = (hash & 7) < 4 ? ((hash & 2) == 0 ? 1 : -1) : (hash & 7) < 6 ? 0 : ((hash & 1) == 0 ? 1 : -1);
        return gx * x + gy * y;
    }

    static double Fade(double t) => t * t * t * (t * (t * 6 - 15) + 10);

    /// <summary>
    /// This stub builds its own lattice table from a fixed seed, so its noise values need not match
    /// Unity's. It also clamps the result to 0..1, whereas Unity documents that its output can fall
    /// slightly below 0 or above 1.
    /// </summary>
    public static float PerlinNoise(float x, float y)
    {
        double fx = Math.Floor(x), fy = Math.Floor(y), dx = x - fx, dy = y - fy, u = Fade(dx), v = Fade(dy);
        int xi = (int)((long)fx & 255), yi = (int)((long)fy & 255);
        int aa = perm[perm[xi] + yi], ab = perm[perm[xi] + yi + 1], ba = perm[perm[xi + 1] + yi], bb = perm[perm[xi + 1] + yi + 1];
        double x1 = Grad(aa, dx, dy) + u * (Grad(ba, dx - 1, dy) - Grad(aa, dx, dy));
        double x2 = Grad(ab, dx, dy - 1) + u * (Grad(bb, dx - 1, dy - 1) - Grad(ab, dx, dy - 1));
        return Clamp01((float)(0.5 + 0.5 * (x1 + v * (x2 - x1))));
    }
}

public static class Random
{
    static uint s0, s1, s2, s3;

    static Random() => InitState(Environment.TickCount);

    public static void InitState(int seed)
    {
        s0 = (uint)seed;
        s1 = s0 * 1812433253u + 1u;
        s2 = s1 * 1812433253u + 1u;
        s3 = s2 * 1812433253u + 1u;
    }

    // xorshift128
    static uint Next()
    {
        uint t = s0 ^ (s0 << 11);
        (s0, s1, s2) = (s1, s2, s3);
        return s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
    }

    // 0..1, both included.
    public static float value => (Next() & 0x7FFFFFu) / (float)0x7FFFFF;

    public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * value;

    public static int Range(int minInclusive, int maxExclusive)
    {
        if (minInclusive > maxExclusive)
            return Range(maxExclusive, minInclusive);
        return minInclusive == maxExclusive ? minInclusive : (int)(minInclusive + Next() % ((long)maxExclusive - minInclusive));
    }
}

[Serializable]
public struct Color
{
    public float r;
    public float g;
    public float b;
    public float a;

    public Color(float r, float g, float b, float a = 1f) => (this.r, this.g, this.b, this.a) = (r, g, b, a);

    /// <summary>
    /// Colours count as equal here only when the summed absolute difference of the four channels is
    /// below 1e-5. Unity compares them as Vector4s, with squared distance below 1e-10, so it
    /// accepts more. For example, two channels each off by 6e-6 sum to 1.2e-5, which is unequal
    /// here. Unity sees a distance of about 8.5e-6, which is below 1e-5, so it calls them equal.
    /// </summary>
    public static bool operator ==(Color x, Color y) => Math.Abs(x.r - y.r) + Math.Abs(x.g - y.g) + Math.Abs(x.b - y.b) + Math.Abs(x.a - y.a) < 1e-5f;
    public static bool operator !=(Color x, Color y) => !(x == y);
    /// <summary>
    /// Two decimals are printed here. Unity prints colours with three, as in RGBA(1.000, 0.000,
    /// 0.000, 1.000).
    /// </summary>
    public override string ToString() => "RGBA(" + Mathf.F(r) + ", " + Mathf.F(g) + ", " + Mathf.F(b) + ", " + Mathf.F(a) + ")";
}

[Serializable]
public struct Bounds
{
    public Bounds(Vector3 center, Vector3 size)
    {
        this.center = center;
        extents = size * 0.5f;
    }

    public Vector3 center { get; set; }
    public Vector3 extents { get; set; }
    public Vector3 size { get => extents * 2f; set => extents = value * 0.5f; }
    public Vector3 min => center - extents;
    public Vector3 max => center + extents;
}

public struct Ray
{
    Vector3 m_Direction;

    public Ray(Vector3 origin, Vector3 direction)
    {
        this.origin = origin;
        m_Direction = direction.normalized;
    }

    public Vector3 origin { get; set; }
    public Vector3 direction { get => m_Direction; set => m_Direction = value.normalized; }
}

[Serializable]
public struct Keyframe
{
    public Keyframe(float time, float value)
    {
        this.time = time;
        this.value = value;
    }

    public float time { get; set; }
    public float value { get; set; }
}

// Linear between keys, clamped to the first and last key outside them.
[Serializable]
public class AnimationCurve
{
    [SerializeField] Keyframe[] m_Keys = new Keyframe[0];

    public AnimationCurve(params Keyframe[] keys) => this.keys = keys;

    public AnimationCurve()
    {
    }

    public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
    {
        return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
    }

    // Sorted by time; keys with equal times keep their order.
    public Keyframe[] keys
    {
        get => (Keyframe[])m_Keys.Clone();
        set => m_Keys = (value ?? new Keyframe[0]).OrderBy(k => k.time).ToArray();
    }

    public int length => m_Keys.Length;

    public float Evaluate(float time)
    {
        Keyframe[] k = m_Keys;
        if (k.Length == 0)
            return 0f;
        for (int i = 0; i < k.Length; i++)
        {
            if (time <= k[i].time)
            {
                float span = i == 0 ? 0f : k[i].time - k[i - 1].time;
                return span <= 0f ? k[i].value : k[i - 1].value + (k[i].value - k[i - 1].value) * (time - k[i - 1].time) / span;
            }
        }
        return k[k.Length - 1].value;
    }
}

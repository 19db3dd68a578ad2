// Stand-in for Unity's Vector3: plain value type with real math, members the project calls.
using System;
using System.Globalization;

namespace UnityEngine;

[Serializable]
public struct Vector3 : IEquatable<Vector3>
{
    // Vectors closer than this count as equal.
    private const float Tiny = 1E-5F;

    public float x;
    public float y;
    public float z;

    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public Vector3(float x, float y) { this.x = x; this.y = y; z = 0F; }

    public static Vector3 zero => new Vector3(0F, 0F, 0F);
    public static Vector3 one => new Vector3(1F, 1F, 1F);
    public static Vector3 up => new Vector3(0F, 1F, 0F);
    public static Vector3 down => new Vector3(0F, -1F, 0F);
    public static Vector3 left => new Vector3(-1F, 0F, 0F);
    public static Vector3 right => new Vector3(1F, 0F, 0F);
    public static Vector3 forward => new Vector3(0F, 0F, 1F);
    public static Vector3 back => new Vector3(0F, 0F, -1F);

    public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
    public float sqrMagnitude => x * x + y * y + z * z;
    public Vector3 normalized => Normalize(this);

    /// <summary>The vector at length 1; one shorter than Tiny has no direction and gives zero.</summary>
    public static Vector3 Normalize(Vector3 value)
    {
        float length = value.magnitude;
        return length > Tiny ? value / length : zero;
    }

    public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);

    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);

    public static Vector3 Cross(Vector3 lhs, Vector3 rhs) =>
        new Vector3(lhs.y * rhs.z - lhs.z * rhs.y, lhs.z * rhs.x - lhs.x * rhs.z, lhs.x * rhs.y - lhs.y * rhs.x);

    public static float Dot(Vector3 lhs, Vector3 rhs) => lhs.x * rhs.x + lhs.y * rhs.y + lhs.z * rhs.z;

    public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

    /// <summary>The vector, shortened to maxLength when it is longer.</summary>
    public static Vector3 ClampMagnitude(Vector3 vector, float maxLength) =>
        vector.magnitude > maxLength ? vector / vector.magnitude * maxLength : vector;

    public static Vector3 Min(Vector3 lhs, Vector3 rhs) => new Vector3(Math.Min(lhs.x, rhs.x), Math.Min(lhs.y, rhs.y), Math.Min(lhs.z, rhs.z));
    public static Vector3 Max(Vector3 lhs, Vector3 rhs) => new Vector3(Math.Max(lhs.x, rhs.x), Math.Max(lhs.y, rhs.y), Math.Max(lhs.z, rhs.z));

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public static Vector3 operator *(float d, Vector3 a) => new Vector3(a.x * d, a.y * d, a.z * d);
    public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

    // Vectors closer than Tiny count as equal.
    public static bool operator ==(Vector3 lhs, Vector3 rhs) => (lhs - rhs).sqrMagnitude < Tiny * Tiny;
    public static bool operator !=(Vector3 lhs, Vector3 rhs) => !(lhs == rhs);

    public override bool Equals(object other) => other is Vector3 v && Equals(v);
    public bool Equals(Vector3 other) => x == other.x && y == other.y && z == other.z;
    public override int GetHashCode() => HashCode.Combine(x, y, z);

    public override string ToString() => ToString("F1");
    public string ToString(string format) =>
        "(" + x.ToString(format, CultureInfo.InvariantCulture) + ", " + y.ToString(format, CultureInfo.InvariantCulture) + ", " +
        z.ToString(format, CultureInfo.InvariantCulture) + ")";
}

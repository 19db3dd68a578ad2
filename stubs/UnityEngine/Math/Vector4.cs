// Stand-in for Unity's Vector4: plain value type with real math, members the project calls.
using System;
using System.Globalization;

namespace UnityEngine;

[Serializable]
public struct Vector4 : IEquatable<Vector4>
{
    // Vectors closer than this count as equal.
    private const float Tiny = 1E-5F;

    public float x;
    public float y;
    public float z;
    public float w;

    public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }


    public static Vector4 zero => new Vector4(0F, 0F, 0F, 0F);


    public static float Dot(Vector4 a, Vector4 b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;

    public static Vector4 operator -(Vector4 a, Vector4 b) => new Vector4(a.x - b.x, a.y - b.y, a.z - b.z, a.w - b.w);

    public static bool operator ==(Vector4 lhs, Vector4 rhs) => Dot(lhs - rhs, lhs - rhs) < Tiny * Tiny;
    public static bool operator !=(Vector4 lhs, Vector4 rhs) => !(lhs == rhs);

    public static implicit operator Vector4(Vector3 v) => new Vector4(v.x, v.y, v.z, 0F);

    public override bool Equals(object other) => other is Vector4 v && Equals(v);
    public bool Equals(Vector4 other) => x == other.x && y == other.y && z == other.z && w == other.w;
    public override int GetHashCode() => HashCode.Combine(x, y, z, w);

    public override string ToString() => ToString("F1");
    public string ToString(string format) =>
        "(" + x.ToString(format, CultureInfo.InvariantCulture) + ", " + y.ToString(format, CultureInfo.InvariantCulture) + ", " +
        z.ToString(format, CultureInfo.InvariantCulture) + ", " + w.ToString(format, CultureInfo.InvariantCulture) + ")";
}

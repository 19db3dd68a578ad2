// Stand-in for Unity's Color: plain value type with real math, members the project calls.
using System;
using System.Globalization;

namespace UnityEngine;

[Serializable]
public struct Color : IEquatable<Color>
{
    public float r;
    public float g;
    public float b;
    public float a;

    public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1F; }


    public static Color red => new Color(1F, 0F, 0F, 1F);
    public static Color green => new Color(0F, 1F, 0F, 1F);
    public static Color blue => new Color(0F, 0F, 1F, 1F);
    public static Color white => new Color(1F, 1F, 1F, 1F);
    public static Color black => new Color(0F, 0F, 0F, 1F);
    public static Color magenta => new Color(1F, 0F, 1F, 1F);
    public static Color clear => new Color(0F, 0F, 0F, 0F);

    public static Color Lerp(Color a, Color b, float t) => LerpUnclamped(a, b, Mathf.Clamp01(t));

    public static Color LerpUnclamped(Color a, Color b, float t) =>
        new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);

    // Colours as near as two vectors that count as equal are equal.
    public static bool operator ==(Color lhs, Color rhs) => new Vector4(lhs.r - rhs.r, lhs.g - rhs.g, lhs.b - rhs.b, lhs.a - rhs.a) == Vector4.zero;
    public static bool operator !=(Color lhs, Color rhs) => !(lhs == rhs);

    public static implicit operator Vector4(Color c) => new Vector4(c.r, c.g, c.b, c.a);
    public static implicit operator Color(Vector4 v) => new Color(v.x, v.y, v.z, v.w);

    public override bool Equals(object other) => other is Color c && Equals(c);
    public bool Equals(Color other) => r.Equals(other.r) && g.Equals(other.g) && b.Equals(other.b) && a.Equals(other.a);
    public override int GetHashCode() => HashCode.Combine(r, g, b, a);

    public override string ToString() => ToString("F3");
    public string ToString(string format) =>
        "RGBA(" + r.ToString(format, CultureInfo.InvariantCulture) + ", " + g.ToString(format, CultureInfo.InvariantCulture) + ", " +
        b.ToString(format, CultureInfo.InvariantCulture) + ", " + a.ToString(format, CultureInfo.InvariantCulture) + ")";
}

// Stand-in for Unity's Color32: plain value type with real math, members the project calls.
using System;
using System.Globalization;

namespace UnityEngine;

[Serializable]
public struct Color32 : IEquatable<Color32>
{
    public byte r;
    public byte g;
    public byte b;
    public byte a;

    public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }


    // Each channel from 0..1 to the nearest of 0..255.
    public static implicit operator Color32(Color c) => new Color32(Byte(c.r), Byte(c.g), Byte(c.b), Byte(c.a));
    private static byte Byte(float channel) => (byte)Math.Round(Math.Clamp(channel, 0F, 1F) * 255F);

    public static implicit operator Color(Color32 c) => new Color(c.r / 255F, c.g / 255F, c.b / 255F, c.a / 255F);

    public override bool Equals(object other) => other is Color32 c && Equals(c);
    public bool Equals(Color32 other) => r == other.r && g == other.g && b == other.b && a == other.a;
    public override int GetHashCode() => HashCode.Combine(r, g, b, a);

    public override string ToString() =>
        string.Format(CultureInfo.InvariantCulture, "RGBA({0}, {1}, {2}, {3})", r, g, b, a);
}

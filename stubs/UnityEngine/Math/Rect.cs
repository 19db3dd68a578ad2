// Stand-in for Unity's Rect: plain value type with real math, members the project calls.
using System;
using System.Globalization;
using System.Xml.Serialization;

namespace UnityEngine;

[Serializable]
public struct Rect : IEquatable<Rect>
{
    public float x;
    public float y;
    public float width;
    public float height;

    public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    public Rect(Vector2 position, Vector2 size) { x = position.x; y = position.y; width = size.x; height = size.y; }
    public Rect(Rect source) { x = source.x; y = source.y; width = source.width; height = source.height; }

    [XmlIgnore]
    public Vector2 position => new Vector2(x, y);

    [XmlIgnore]
    public Vector2 center => new Vector2(x + width / 2F, y + height / 2F);

    [XmlIgnore]
    public Vector2 min => new Vector2(xMin, yMin);

    [XmlIgnore]
    public Vector2 max => new Vector2(xMax, yMax);

    [XmlIgnore]
    public Vector2 size => new Vector2(width, height);

    [XmlIgnore]
    public float xMin => x;

    [XmlIgnore]
    public float yMin => y;

    [XmlIgnore]
    public float xMax => width + x;

    [XmlIgnore]
    public float yMax => height + y;

    public bool Contains(Vector2 point) => point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
    public bool Contains(Vector3 point) => point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;

    public override bool Equals(object other) => other is Rect r && Equals(r);
    public bool Equals(Rect other) => x.Equals(other.x) && y.Equals(other.y) && width.Equals(other.width) && height.Equals(other.height);
    public override int GetHashCode() => HashCode.Combine(x, y, width, height);

    public override string ToString() => ToString("F2");
    public string ToString(string format) =>
        "(x:" + x.ToString(format, CultureInfo.InvariantCulture) + ", y:" + y.ToString(format, CultureInfo.InvariantCulture) +
        ", width:" + width.ToString(format, CultureInfo.InvariantCulture) + ", height:" + height.ToString(format, CultureInfo.InvariantCulture) + ")";
}

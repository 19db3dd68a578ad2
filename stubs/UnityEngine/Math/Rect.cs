// Stand-in for Unity's Rect: plain value type with real math, members the project calls.
using System;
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
    public Vector2 position { get => new Vector2(x, y); set { x = value.x; y = value.y; } }

    [XmlIgnore]
    public Vector2 center
    {
        get => new Vector2(x + width / 2F, y + height / 2F);
        set { x = value.x - width / 2F; y = value.y - height / 2F; }
    }

    [XmlIgnore]
    public Vector2 min { get => new Vector2(xMin, yMin); set { xMin = value.x; yMin = value.y; } }

    [XmlIgnore]
    public Vector2 max { get => new Vector2(xMax, yMax); set { xMax = value.x; yMax = value.y; } }

    [XmlIgnore]
    public Vector2 size { get => new Vector2(width, height); set { width = value.x; height = value.y; } }

    [XmlIgnore]
    // Moving the left or bottom edge keeps the opposite edge where it is.
    public float xMin { get => x; set { width += x - value; x = value; } }

    [XmlIgnore]
    public float yMin { get => y; set { height += y - value; y = value; } }

    [XmlIgnore]
    public float xMax { get => width + x; set => width = value - x; }

    [XmlIgnore]
    public float yMax { get => height + y; set => height = value - y; }

    public bool Contains(Vector2 point) => point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
    public bool Contains(Vector3 point) => point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;

    public override bool Equals(object other) => other is Rect r && Equals(r);
    public bool Equals(Rect other) => x.Equals(other.x) && y.Equals(other.y) && width.Equals(other.width) && height.Equals(other.height);
    public override int GetHashCode() => HashCode.Combine(x, y, width, height);

    public override string ToString() => ToString("F2");
    public string ToString(string format) =>
        "(x:" + Mathf.Format(x, format) + ", y:" + Mathf.Format(y, format) +
        ", width:" + Mathf.Format(width, format) + ", height:" + Mathf.Format(height, format) + ")";
}

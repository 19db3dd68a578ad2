// Stand-in for Unity's Bounds: plain value type with real math, members the project calls.
using System;
using System.Xml.Serialization;

namespace UnityEngine;

[Serializable]
public struct Bounds : IEquatable<Bounds>
{
    private Vector3 m_Center;
    private Vector3 m_Extents;

    public Bounds(Vector3 center, Vector3 size) { m_Center = center; m_Extents = size * 0.5F; }

    public Vector3 center { get => m_Center; set => m_Center = value; }
    public Vector3 extents { get => m_Extents; set => m_Extents = value; }

    [XmlIgnore]
    public Vector3 size { get => m_Extents * 2.0F; set => m_Extents = value * 0.5F; }

    [XmlIgnore]
    public Vector3 min { get => center - extents; set => SetMinMax(value, max); }

    [XmlIgnore]
    public Vector3 max { get => center + extents; set => SetMinMax(min, value); }

    public void SetMinMax(Vector3 min, Vector3 max)
    {
        extents = (max - min) * 0.5F;
        center = min + extents;
    }

    public void Encapsulate(Vector3 point) => SetMinMax(Vector3.Min(min, point), Vector3.Max(max, point));

    public void Encapsulate(Bounds bounds)
    {
        Encapsulate(bounds.center - bounds.extents);
        Encapsulate(bounds.center + bounds.extents);
    }

    public override bool Equals(object other) => other is Bounds b && Equals(b);
    public bool Equals(Bounds other) => center.Equals(other.center) && extents.Equals(other.extents);
    public override int GetHashCode() => center.GetHashCode() ^ (extents.GetHashCode() << 2);

    public override string ToString() => "Center: " + m_Center + ", Extents: " + m_Extents;
}

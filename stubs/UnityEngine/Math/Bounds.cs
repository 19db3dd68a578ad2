// Stand-in for Unity's Bounds: an axis-aligned box kept as its centre and half size, members the project calls.
using System;
using System.Xml.Serialization;

namespace UnityEngine;

[Serializable]
public struct Bounds
{
    public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5F; }

    public Vector3 center { get; set; }
    public Vector3 extents { get; set; }

    /// <summary>
    /// Unlike Unity's Bounds, whose size setter sets extents to half the given value, size here can
    /// only be read.
    /// </summary>
    [XmlIgnore]
    public Vector3 size => extents * 2F;

    [XmlIgnore]
    public Vector3 min { get => center - extents; set => Span(value, max); }

    [XmlIgnore]
    public Vector3 max { get => center + extents; set => Span(min, value); }

    private void Span(Vector3 low, Vector3 high)
    {
        center = (low + high) * 0.5F;
        extents = (high - low) * 0.5F;
    }

    public void Encapsulate(Vector3 point) => Span(Vector3.Min(min, point), Vector3.Max(max, point));

    public void Encapsulate(Bounds bounds)
    {
        Span(Vector3.Min(min, bounds.min), Vector3.Max(max, bounds.max));
    }
}

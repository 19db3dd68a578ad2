/*
 * Serializable snapshot of one stroke. The point array is XmlIgnore, so in XML the points travel
 * only through dataString.
 */
using System.Xml.Serialization;
using UnityEngine;

public class BookSketchLineState
{
    [XmlIgnore]
    public Vector2[] data;

    [XmlAttribute("d")]
    public string dataString;
    [XmlAttribute("t")]
    public float thickness;
    [XmlAttribute("c")]
    public int colorIndex;
    [XmlAttribute("o")]
    public int opacityType;
    [XmlAttribute("s")]
    public int style;
}

using UnityEngine;
using System.Xml.Serialization;

/// <summary>
/// A colour as XML attributes, components 0 to 1; alpha defaults to opaque.
/// </summary>
public class SerializedColor
{
    [XmlAttributeAttribute("r")]
    public float r { get; set; }

    [XmlAttributeAttribute("g")]
    public float g { get; set; }

    [XmlAttributeAttribute("b")]
    public float b { get; set; }

    [XmlAttributeAttribute("a")]
    public float a { get; set; } = 1;

    public Color GetColor()
    {
        return new Color(r, g, b, a);
    }
}

using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// One object of a pattern: its level-object code, its place, rotation (degrees around z) and scale
/// under the pattern root, and the payload of each of its SerializeLevelObject components, keyed by
/// the component's class name.
/// </summary>
public class SerializeLevelItem
{
    [XmlAttribute("code")]
    public int code;

    [XmlAttribute("x")]
    public float x;

    [XmlAttribute("y")]
    public float y;

    [XmlAttribute("z")]
    public float z;

    [XmlAttribute("rotation")]
    public float rotation;

    [XmlAttribute("scaleX")]
    public float scaleX = 1;

    [XmlAttribute("scaleY")]
    public float scaleY = 1;

    [XmlElement("component")]
    public List<Payload> objects = new List<Payload>();

    /// <summary>
    /// The values are written with their xsi:type (xsd:float, xsd:int, xsd:boolean), so they come
    /// back as the CLR types the components unbox.
    /// </summary>
    public class Payload
    {
        [XmlAttribute("name")]
        public string Key;

        [XmlElement("value")]
        public List<object> Value = new List<object>();
    }
}

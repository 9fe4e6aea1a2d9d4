using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// A pattern as stored in Resources/Patterns/(code): the objects it places.
/// </summary>
[XmlRoot("pattern")]
public class SerializeLevelContainer
{
    [XmlElement("item")]
    public List<SerializeLevelItem> items = new List<SerializeLevelItem>();
}

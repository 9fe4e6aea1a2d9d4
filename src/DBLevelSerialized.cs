using System.Xml.Serialization;

/// <summary>
/// One pattern of a level. fixedPosition above 0 places it at that random pick; difficulty 0 means
/// available from the start.
/// </summary>
public class DBLevelSerialized
{
    [XmlAttributeAttribute("patternCode")]
    public int patternCode { get; set; }

    [XmlAttributeAttribute("difficulty")]
    public float difficulty { get; set; }

    [XmlAttributeAttribute("fixedPosition")]
    public int fixedPosition { get; set; }
}

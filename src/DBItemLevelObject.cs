using System.Xml.Serialization;

/// <summary>
/// A pooled level object or prop: the prefab to load and how many copies every level pools.
/// </summary>
public class DBItemLevelObject : DBItemTypeBase
{
    [XmlAttributeAttribute("resourcesPath")]
    public override string resourcesPath { get; set; }

    [XmlAttributeAttribute("preloadAmount")]
    public override int preloadAmount { get; set; }
}

/*
 * Lists item kinds as an enum marked for XML serialization.
 */
using UnityEngine;

public enum DBItemType
{
    /// <summary>
    /// XmlEnum without a name keeps each member's own name in XML.
    /// </summary>
    [System.Xml.Serialization.XmlEnum]
    Default,
    [System.Xml.Serialization.XmlEnum]
    Pattern,
    [System.Xml.Serialization.XmlEnum]
    LevelObject,
    [System.Xml.Serialization.XmlEnum]
    Customizable,
    [System.Xml.Serialization.XmlEnum]
    Level
}

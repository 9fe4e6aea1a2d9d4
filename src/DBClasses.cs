/*
 * Maps item database records to XML. DBItem reads its id, code, name, subcategory and type enum
 * from attributes, and holds one detail object for each kind of item. GetItemType picks the detail
 * object that matches type. If the XML had no such element, it creates the object on the first
 * call. The detail classes override properties of DBItemTypeBase and bind each one to an attribute
 * or to a wrapped list. CustomizableSerialized and EndlessLevelMissionsWrapper describe the
 * entries of those lists.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

public class DBItem
{
    [XmlAttributeAttribute("id")]
    public int id { get; set; }

    [XmlAttributeAttribute("code")]
    public int code { get; set; }

    [XmlAttributeAttribute("name")]
    public string name { get; set; }

    [XmlAttributeAttribute("subcategory")]
    public int subcategory { get; set; }

    [XmlAttributeAttribute("itemType")]
    public DBItemType type { get; set; }

    /// <summary>
    /// These typed objects are read from the item's child element of the same name, or created
    /// lazily by GetItemType; only the one that matches type is used.
    /// </summary>
    public DBItemPattern patternType {get; set;}
    public DBItemLevelObject levelObjectType {get; set;}
    public DBItemCustomizables customizableType {get; set;}
    public DBItemLevel levelType {get; set;}

    /// <summary>
    /// The created object is stored back in its property, so later calls return the same instance,
    /// and edits to it stay on the item. For example, an item of type Level with no levelType
    /// element gets a new DBItemLevel on the first call and that same object on every call after.
    /// </summary>
    public DBItemTypeBase GetItemType()
    {
        switch(type)
        {
            case DBItemType.Pattern:
                if(patternType == null)
                    patternType = new DBItemPattern();

                return patternType;

            case DBItemType.LevelObject:
                if(levelObjectType == null)
                    levelObjectType = new DBItemLevelObject();

                return levelObjectType;
            
            case DBItemType.Customizable:
                if(customizableType == null)
                    customizableType = new DBItemCustomizables();

                return customizableType;

            case DBItemType.Level:
                if(levelType == null)
                    levelType = new DBItemLevel();

                return levelType;

            // Any type value outside the four cases gets null here, so a caller that dereferences
            // the result throws for such an item.
            default:
                return null;

        }
    }
}

/// <summary>
/// Details for customizable items. Every property overrides DBItemTypeBase and is read from an
/// attribute of this element. The exception is customizables, which is read from a customizables
/// element with customizable children.
/// </summary>
public class DBItemCustomizables : DBItemTypeBase
{
    [XmlAttributeAttribute("customizableSpriteCount")]
    public override int customizableSpriteCount { get; set; }

    [XmlAttributeAttribute("gender")]
    public override int gender { get; set; }

    [XmlAttributeAttribute("price")]
    public override int price { get; set; }

    [XmlAttributeAttribute("cutSprite")]
    public override bool cutSprite { get; set; }

    [XmlAttributeAttribute("unlockedOnDefault")]
    public override bool unlockedOnDefault { get; set; }

    [XmlAttributeAttribute("hatScale")]
    public override float hatScale { get; set; }

    [XmlAttributeAttribute("beardOffset")]
    public override float beardOffset { get; set; }

    [XmlAttributeAttribute("colorizeSprite")]
    public override bool colorizeSprite { get; set; }

    [XmlAttributeAttribute("spritecolor")]
    public override int spritecolor { get; set; }

    /// <summary>
    /// Stays null when the item's XML has no customizables element.
    /// </summary>
    [XmlArray("customizables")]
    [XmlArrayItem("customizable")]
    public override List<CustomizableSerialized> customizables { get; set; }
}

/// <summary>
/// One entry of a customizable's list: a type number plus a sprite page and sprite name.
/// </summary>
public class CustomizableSerialized
{
    [XmlAttributeAttribute("customizableType")]
    public int customizableType { get; set; }

    [XmlAttributeAttribute("spritePage")]
    public string spritePage { get; set; }

    [XmlAttributeAttribute("spriteName")]
    public string spriteName { get; set; }
}

/// <summary>
/// Details for level items. The scalar settings come from attributes. Colors, missions, endless
/// missions, non-lethal object values and patterns come from wrapped child lists.
/// </summary>
public class DBItemLevel : DBItemTypeBase
{
    [XmlAttributeAttribute("endlessLevel")]
    public override bool endlessLevel { get; set; }

    [XmlAttributeAttribute("country")]
    public override int country { get; set; }

    [XmlAttributeAttribute("levelRequirement")]
    public override string levelRequirement { get; set; }

    [XmlAttributeAttribute("levelTime")]
    public override string levelTime { get; set; }

    [XmlAttributeAttribute("scrollSpeed")]
    public override float scrollSpeed { get; set; }

    [XmlAttributeAttribute("patternOffset")]
    public override float patternOffset { get; set; }

    [XmlAttributeAttribute("stageVersion")]
    public override int stageVersion { get; set; }

    [XmlAttributeAttribute("scaffoldVersion")]
    public override int scaffoldVersion { get; set; }

    [XmlAttributeAttribute("backgroundType")]
    public override int backgroundType { get; set; }

    [XmlAttributeAttribute("burgerVariation")]
    public override int burgerVariation { get; set; }

    [XmlAttributeAttribute("canVariation")]
    public override int canVariation { get; set; }

    [XmlAttributeAttribute("guitarVariation")]
    public override int guitarVariation { get; set; }

    [XmlArray("levelColors")]
    [XmlArrayItem("levelColor")]
    public override SerializedColor[] levelColors { get; set; }

    [XmlArray("missions")]
    [XmlArrayItem("mission")]
    public override List<DBLevelMissions> levelMissions { get; set; }

    /// <summary>
    /// Each endlessMission element becomes one wrapper with its own missions list. The result is an
    /// array of mission lists, not one flat list.
    /// </summary>
    [XmlArray("endlessMissions")]
    [XmlArrayItem("endlessMission")]
    public override EndlessLevelMissionsWrapper[] endlessLevelMissions { get; set; }

    [XmlArray("nonLethalObjects")]
    [XmlArrayItem("nonLethalObject")]
    public override List<float> nonLethalObjects { get; set; }

    [XmlArray("patterns")]
    [XmlArrayItem("pattern")]
    public override List<DBLevelSerialized> levelPatterns { get; set; }

}

public class EndlessLevelMissionsWrapper
{
    /// <summary>
    /// No XmlArray name is given, so the container element keeps the property name missions. Each
    /// entry is also named missions.
    /// </summary>
    [XmlArrayItem("missions")]
    public List<DBLevelMissions> missions { get; set; }
}

using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// The type-specific settings of an item, read through DBItem.GetItemType. Each subclass overrides
/// and binds to XML only the members of its own type; the others keep their defaults here. The base
/// members are XmlIgnore, since XmlSerializer rejects an override whose attributes differ from the
/// member it overrides.
/// </summary>
public abstract class DBItemTypeBase
{
    // Customizable
    [XmlIgnore] public virtual int customizableSpriteCount { get; set; }
    [XmlIgnore] public virtual int gender { get; set; }
    [XmlIgnore] public virtual int price { get; set; }
    [XmlIgnore] public virtual bool cutSprite { get; set; }
    [XmlIgnore] public virtual bool unlockedOnDefault { get; set; }
    [XmlIgnore] public virtual float hatScale { get; set; }
    [XmlIgnore] public virtual float beardOffset { get; set; }
    [XmlIgnore] public virtual bool colorizeSprite { get; set; }
    [XmlIgnore] public virtual int spritecolor { get; set; }
    [XmlIgnore] public virtual List<CustomizableSerialized> customizables { get; set; }

    // Level
    [XmlIgnore] public virtual bool endlessLevel { get; set; }
    [XmlIgnore] public virtual int country { get; set; }
    [XmlIgnore] public virtual string levelRequirement { get; set; }
    [XmlIgnore] public virtual string levelTime { get; set; }
    [XmlIgnore] public virtual float scrollSpeed { get; set; }
    [XmlIgnore] public virtual float patternOffset { get; set; }
    [XmlIgnore] public virtual int stageVersion { get; set; }
    [XmlIgnore] public virtual int scaffoldVersion { get; set; }
    [XmlIgnore] public virtual int backgroundType { get; set; }
    [XmlIgnore] public virtual int burgerVariation { get; set; }
    [XmlIgnore] public virtual int canVariation { get; set; }
    [XmlIgnore] public virtual int guitarVariation { get; set; }
    [XmlIgnore] public virtual SerializedColor[] levelColors { get; set; }
    [XmlIgnore] public virtual List<DBLevelMissions> levelMissions { get; set; }
    [XmlIgnore] public virtual EndlessLevelMissionsWrapper[] endlessLevelMissions { get; set; }
    [XmlIgnore] public virtual List<float> nonLethalObjects { get; set; }
    [XmlIgnore] public virtual List<DBLevelSerialized> levelPatterns { get; set; }

    // Level object
    [XmlIgnore] public virtual string resourcesPath { get; set; }
    [XmlIgnore] public virtual int preloadAmount { get; set; }
    [XmlIgnore] public virtual string spritePage { get; set; }
    [XmlIgnore] public virtual string spriteName { get; set; }

    // Pattern
    [XmlIgnore] public virtual float patternDifficulty { get; set; }
    [XmlIgnore] public virtual int patternSize { get; set; }
    [XmlIgnore] public virtual int patternVersion { get; set; }
}

using System.Xml.Serialization;

/// <summary>
/// A level section. patternSize is its length in world units; the objects it places are in
/// Resources/Patterns/(code), read by SerializeLevelController.
/// </summary>
public class DBItemPattern : DBItemTypeBase
{
    [XmlAttributeAttribute("patternSize")]
    public override int patternSize { get; set; }

    [XmlAttributeAttribute("patternDifficulty")]
    public override float patternDifficulty { get; set; }

    /// <summary>
    /// 0 both, 1 normal, 2 special (PatternHandlerLegacy.PatternVersion).
    /// </summary>
    [XmlAttributeAttribute("patternVersion")]
    public override int patternVersion { get; set; }
}

using System.Xml.Serialization;

/// <summary>
/// One mission of a level: missionID is the number of a MissionNNN class, xValue its parameter,
/// prioritySteps its weight in the endless rotation.
/// </summary>
public class DBLevelMissions
{
    [XmlAttributeAttribute("missionID")]
    public int missionID { get; set; }

    [XmlAttributeAttribute("xValue")]
    public int xValue { get; set; }

    [XmlAttributeAttribute("prioritySteps")]
    public float prioritySteps { get; set; }
}

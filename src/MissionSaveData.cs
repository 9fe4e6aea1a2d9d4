/*
 * Keeps mission state for XML saving: the IDs of the active missions and a saved item for each
 * mission. Each saved item holds a MissionPriority and a progression list.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using MissionsInternal;

/*************************************************
 * 
 * This file holds information to be serialized
 * 
 *************************************************/

public class MissionSaveData
{
    // Holds the three active missions ID's
    [XmlArrayItem("mission")]
    [XmlArray("activeMissions")]
    public int[] activeMissions = new int[3];

    // Holds all the different mission types
    [XmlArrayItem("mission")]
    [XmlArray("missions")]
    public List<MissionSaveItem> missions = new List<MissionSaveItem>();

    public MissionSaveData()
    {
    }

    /// <summary>
    /// Keeps the caller's list itself, not a copy, so later changes the caller makes to it show up
    /// in the saved data.
    /// </summary>
    public void Save(List<MissionSaveItem> missions)
    {
        this.missions = missions;
    }

    /// <summary>
    /// The array takes the length of ids, so it can differ from the three slots it starts with.
    /// </summary>
    public void SaveActiveMissions(List<int> ids)
    {
        activeMissions = ids.ToArray(); ;
    }

    /// <summary>
    /// Returns a new list, so adding or removing entries leaves the stored list alone. The items
    /// themselves are still shared.
    /// </summary>
    public List<MissionSaveItem> Load()
    {
        return new List<MissionSaveItem>(this.missions);
    }

    public class MissionSaveItem
    {
        public MissionPriority priority;
        public List<object> progression;

        public MissionSaveItem()
        {
        }

        /// <summary>
        /// Throws if priority was never set.
        /// </summary>
        public int GetID()
        {
            return priority.GetID();
        }
    }
}

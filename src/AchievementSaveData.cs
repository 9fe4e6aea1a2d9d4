/*
 * Holds achievement progress for XML saving as a list under an achievements element. Each
 * achievement entry keeps an ID, progress, goal and an optional list of floats.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

[System.Serializable]
public class AchievementSaveData
{
    [XmlArrayItem("achievement")]
    [XmlArray("achievements")]
    public List<AchievementSaveItem> achievements = new List<AchievementSaveItem>();

    public class AchievementSaveItem
    {
        public string ID { get; set; }
        public int Progress { get; set; }
        public int Goal { get; set; }

        public List<float> Etc { get; set; }

        /// <summary>
        /// XmlSerializer needs this parameterless constructor to create entries while loading.
        /// </summary>
        public AchievementSaveItem()
        {
        }

        /// <summary>
        /// Etc is not set here and stays null until assigned.
        /// </summary>
        public AchievementSaveItem(string ID, int progress, int goal)
        {
            this.ID = ID;
            this.Progress = progress;
            this.Goal = goal;
        }
    }
}

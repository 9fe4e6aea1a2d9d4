using System;
using System.Collections.Generic;

[System.Serializable]
public class LevelSaveData
{
    // Level infomration is stored in this class and updated when various thing happends that are worthy of saving.

    public int levelCode;
    /// <summary>
    /// Stored per level in the save's levelSaveData list and written out with the rest of the
    /// container.
    /// </summary>
    public bool completed;

    public bool levelPlayed;

    // Note !! !! !! !!
    // This plays a unlock animation when the game is loaded
    // Is only set when you meet the requirements and is reset after it the map is loaded.
    public bool unlockAnimation = false;

    // Note !! !! !! !!
    // This plays a unlock animation when the world map is loaded
    // Is only set when you meet the requirements and is reset after it the map is loaded.
    public bool[] unlockedPaths;

    /// <summary>
    /// Like unlockedPaths, this array is null until assigned, because no initializer is given.
    /// </summary>
    public bool[] starAnimation;

    /// <summary>
    /// Reuses the mission item type so level missions serialize in the same shape as the global
    /// mission list.
    /// </summary>
    public List<MissionSaveData.MissionSaveItem> missions;
}

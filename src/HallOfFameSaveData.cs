using System;

/// <summary>
/// Class: HallOfFameSaveData
/// The class holds all information about all level records and other records.
/// </summary>
[System.Serializable]
public class HallOfFameSaveData
{
    // Holds the time run in BoardStadium
    public float time;
    // The list holds the records of each level
    public float[] records = new float[5];
    // The lost holds the distance run in each continent
    public float[] distance = new float[8];
    // The list holds the amount of each coin picked up
    public int[] collection = new int[7];
    // The list holds information about the amount of enemies crashed into
    public int[] collision = new int[7];
    // The list holds information about how often the player lost because he had half a heart of health
    public int[] death = new int[3];
    // The list holds information about how long the player stay on a singel rail
    public int[] grinding = new int[3];
    // The list hold the amount of each enemies that was dupped during gameplay
    public int[] dodged = new int[9];
    // The list hold information about how many game played in total
    public int[] game = new int[4];
    /// <summary>
    /// Unlike the other arrays this has no comment; it is sized for two entries, and the XML keeps
    /// whatever length was saved.
    /// </summary>
    public int[] minigame = new int[2];
}

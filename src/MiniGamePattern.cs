/*
 * Holds one minigame note chart set in the Inspector: a tempo, a lead guitar track and a fixed run
 * of note slots.
 */
using System.Xml.Serialization;
using UnityEngine;

[System.Serializable]
public class MiniGamePattern : MonoBehaviour
{
    public enum Note
    {
        Null,
        SpawnCoin
    }

    public enum LeadTrack
    {
        Lead_1,
        Lead_2,
        Lead_3,
        Lead_4,
        Lead_5,
        Lead_6,
        Lead_7,
        Lead_8,
    }

    [SerializeField]
    float BPM;

    [SerializeField]
    LeadTrack leadGuitar;

    /// <summary>
    /// Sized from MiniGamePatternManager.patternSize when created; serialized data can still give
    /// it another length, and GetNote throws IndexOutOfRangeException past its end.
    /// </summary>
    [SerializeField]
    Note[] Notes = new Note[MiniGamePatternManager.patternSize];

    public float GetBPM() { return BPM; }

    public SoundClip GetSoundClip()
    {
        // Each LeadTrack value maps to the minigame music clip with the same number.
        switch(leadGuitar)
        {
            case LeadTrack.Lead_1:
                return SoundClip.MusicMiniGame1;

            case LeadTrack.Lead_2:
                return SoundClip.MusicMiniGame2;
            case LeadTrack.Lead_3:
                return SoundClip.MusicMiniGame3;
            case LeadTrack.Lead_4:
                return SoundClip.MusicMiniGame4;
            case LeadTrack.Lead_5:
                return SoundClip.MusicMiniGame5;
            case LeadTrack.Lead_6:
                return SoundClip.MusicMiniGame6;
            case LeadTrack.Lead_7:
                return SoundClip.MusicMiniGame7;
            case LeadTrack.Lead_8:
                return SoundClip.MusicMiniGame8;


        }

        // Reached only for an integer outside the declared LeadTrack values.
        return SoundClip.MusicMiniGame1;
    }

    public Note GetNote(int index) { return Notes[index]; }
}

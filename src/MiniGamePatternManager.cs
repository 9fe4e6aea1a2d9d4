/*
 * Picks one pattern at Awake and turns its note slots into spawn times.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class MiniGamePatternManager : MonoBehaviour
{
    public static int patternSize = 128;

    public MiniGamePattern selectedPattern;

    [SerializeField]
    List<MiniGamePattern> usedPatterns = new List<MiniGamePattern>();

    /// <summary>
    /// Static, so the previous pick is remembered across instances and scene loads, which avoids an
    /// immediate repeat.
    /// </summary>
    public static int lastPattern = -1;

    private void Awake()
    {
        InitPatterns();
    }

    public List<float> GetSpawnTimes()
    {
        List<float> times = new List<float>();
        for (int i = 0; i < patternSize; i++)
        {
            if (selectedPattern.GetNote(i) != MiniGamePattern.Note.Null)
            {
                // Slot i starts after i note lengths; at 120 BPM a slot lasts 0.25 s, so slot 8
                // spawns at 2 s.
                times.Add(i * GetNoteLength());
            }
        }
        return times;
    }

    public void InitPatterns()
    {
        int rand = UnityEngine.Random.Range(0, usedPatterns.Count);

        // With a single pattern a repeat is allowed, so the loop ends.
        while (rand == lastPattern && usedPatterns.Count > 1)
        {
            rand = UnityEngine.Random.Range(0, usedPatterns.Count);
        }

        lastPattern = rand;

        selectedPattern = usedPatterns[rand];
    }

    public float GetBPM() { return selectedPattern.GetBPM(); }
    /// <summary>
    /// Two slots per beat: 60 / BPM is one beat in seconds, halved.
    /// </summary>
    public float GetNoteLength() { return 60f / (GetBPM() * 2f); }

    public SoundClip GetLeadGuitar() { return selectedPattern.GetSoundClip(); }
}

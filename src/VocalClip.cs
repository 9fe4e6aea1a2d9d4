/*
 * Enumerates four vocal clip kinds, numbered from Death at 0 to Cheer at 3.
 */
using UnityEngine;

public enum VocalClip
{
    Death,
    Miss,
    Start,
    Cheer
}

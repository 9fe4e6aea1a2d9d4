/*
 * Enumerates five skin tones, numbered from Porcelain at 0 to Dark at 4.
 */
using UnityEngine;

public enum SkinColor
{
    Porcelain,
    Rosy,
    Olive,
    Tan,
    Dark
}

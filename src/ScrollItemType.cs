/*
 * Enumerates five scroll item categories, implicitly numbered 0 through 4 in declaration order.
 */
using UnityEngine;

public enum ScrollItemType
{
    Background,
    Crowd,
    Pattern,
    Attic,
    Misc
}

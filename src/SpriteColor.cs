/*
 * Enumerates sixteen sprite colors, implicitly numbered from White at 0 to Green at 15.
 */
using UnityEngine;

public enum SpriteColor
{
    White,
    Gray,
    Black,
    Blond,
    BottleBlond,
    LightBrown,
    BlondBrown,
    Brown,
    DarkBrown,
    BlackBrown,
    Orange,
    Red,
    Pink,
    Violet,
    Blue,
    Green
}

/*
 * Names character customization slots as an enum whose members take implicit integer values,
 * counting up from zero in declaration order.
 */
using UnityEngine;

public enum Customizable
{
    /// <summary>
    /// HatFront is 0 and BeardOffsetHelper is 45; inserting or reordering members shifts the number
    /// of every later member.
    /// </summary>
    HatFront,
    Beard,
    Glasses,
    Top,
    BreastLeft,
    BreastRight,
    Pelvis,
    UpperarmLeft,
    UpperarmRight,
    LowerarmLeft,
    LowerarmRight,
    HatAccessory,
    Skirt,
    Eyes,
    Mouth,
    HairFront,
    HairBack1,
    HairBack2,
    HairBack3,
    HairBack4,
    HatBack,
    UpperlegLeft,
    UpperlegRight,
    LowerlegLeft,
    LowerlegRight,
    ShoeLeft,
    ShoeRight,
    EarLeft,
    EarRight,
    Nose,
    Wart,
    BreastLeftSkin,
    BreastRightSkin,
    TopSkin,
    UpperarmLeftSkin,
    UpperarmRightSkin,
    LowerarmLeftSkin,
    LowerarmRightSkin,
    UpperlegLeftSkin,
    UpperlegRightSkin,
    LowerlegLeftSkin,
    LowerlegRightSkin,
    FaceSkin,
    Hand,
    Body,
    BeardOffsetHelper
}

using UnityEngine;

/// <summary>
/// The purchase state of a shop item; New and Available both come before Bought. The shop calls a
/// New item it first tries on InTryOn, and the seen one it still sells OneTimeBuy.
/// </summary>
public enum ShopItemState
{
    Locked,
    New,
    Available,
    Bought,
    InTryOn = New,
    OneTimeBuy = Available
}

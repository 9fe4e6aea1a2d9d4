using UnityEngine;

/// <summary>
/// The purchase state of a shop item; New and Available both come before Bought.
/// </summary>
public enum ShopItemState
{
    Locked,
    New,
    Available,
    Bought,
    // The shop's other names for New and Available.
    InTryOn = New,
    OneTimeBuy = Available
}

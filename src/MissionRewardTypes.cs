/*
 * Enumerates five reward kinds, implicitly numbered 0 through 4 in declaration order.
 */
using UnityEngine;

public enum MissionRewardTypes
{
    Coins,
    Hearts,
    Item,
    Powerup,
    Minigame
}

/*
 * Enumerates four playlist choices, implicitly numbered 0 through 3 in declaration order.
 */
using UnityEngine;

public enum MusicPlaylist
{
    Map,
    Menu,
    Game,
    MiniGame
}

/*
 * Enumerates three gender options, numbered Male 0, Female 1 and Uni 2.
 */
using UnityEngine;

public enum PlayerGender
{
    Male,
    Female,
    Uni
}

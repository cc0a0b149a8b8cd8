/*
 * God powers numbered in steps of ten, with UNDEFINED as zero.
 */
using UnityEngine;

public enum GodPowerType
{
    UNDEFINED = 0,
    HEALING = 10,
    LANCE = 20,
    DECOY = 30,
    THUNDER = 40,
    SHIELD = 50,
    SACRIFICE = 60,
    REVIVE = 70,
    SPEED = 80
};

/*
 * Valhalla bosses numbered 0 to 5, with NONE last at 6.
 */
using UnityEngine;

public enum ValhallaBoss
{
    NATURE,
    LOOT,
    WINTER,
    STORM,
    FIRE,
    ODIN,

    NONE
};

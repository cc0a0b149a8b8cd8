/*
 * Gives each collision layer a fixed number from 0 to 28, inside Unity's 32 layer slots; lines are
 * not in numeric order, so the number matters, not the position.
 */
using UnityEngine;

//WARNING: IT IS CRUCIAL THAT YOU UPDATE THE CHECK IN TILDKIT.PARSESPRITES IF YOU MODIFY THESE VALUES
public enum LayerType
{
    //error value
    UNDEFINED                                       = -1,

    /// <summary>
    /// Numbers 1 and 3 to 7 are unused, and every value is distinct, so a new entry must take a
    /// free number.
    /// </summary>
    DEFAULT                                         = 0,
    NO_COLLISION                                    =  2,
    LEVEL_BOUNDS                                    = 8,
    LEVEL_BOUNDS_TRANSPARENT                        = 15,
    /// <summary>
    /// Several only-layers sit right after their source: 8 and 9, 10 and 11, 12 and 13, 16 and 17.
    /// As a Unity mask bit, THORA gives 1 &lt;&lt; 10 = 1024.
    /// </summary>
    COLLIDE_LEVEL_BOUNDS_ONLY                       = 9,
    THORA                                           = 10,
    THORA_KNOCKEDBACK                               = 19,
    COLLIDE_THORA_ONLY                              = 11,
    COLLIDE_THORA_NOT_KNOCKBACKED_ONLY              = 21,
    COLLIDE_THORA_NOT_KNOCKBACKED_AND_ATTACK_ONLY   = 26,
    COLLIDE_THORA_ATTACK_ONLY                       = 27,
    THORA_ATTACK                                    = 14,
    THORA_AND_ATTACK_ONLY                           = 18,
    JOTUN                                           = 12,
    COLLIDE_JOTUN_ONLY                              = 13,
    JOTUN_ATTACK                                    = 24,
    OTHER                                           = 16,
    COLLIDE_OTHER_ONLY                              = 17,
    AVOIDANCE_ZONE                                  = 20,
    AVOIDANCE_ZONE_2                                = 25,
    COLLIDE_AVOIDANCE_ZONE_ONLY                     = 23,
    ROCKFALLZONE                                    = 22,
    HEIGHT_TRANSITION_ZONE                          = 28
};

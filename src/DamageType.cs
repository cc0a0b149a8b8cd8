/*
 * Damage kinds laid out as one bit each, bits 0 to 10, so several can share one int.
 */
using UnityEngine;

[System.Serializable]
public enum DamageType
{
    /// <summary>
    /// STANDARD sets no bit, so test it with ==; KNOCKBACK | CRITICAL gives 1 + 32 = 33.
    /// </summary>
    STANDARD                        = 0,
    KNOCKBACK                       = 1 << 0,
    FREEZE                          = 1 << 1,
    CHARGE                          = 1 << 2,
    THORA_CHARGED_ATTACK            = 1 << 3,
    THORA_NORMAL_ATTACK             = 1 << 4,
    CRITICAL                        = 1 << 5,
    GOD_POWER                       = 1 << 6,
    BLIND                           = 1 << 7,
    POISON                          = 1 << 8,
    LIGHTNING                       = 1 << 9,
    DROWN                           = 1 << 10
};

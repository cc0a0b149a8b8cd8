/*
 * Stat kinds passed to UpdatePlatformStat, numbered in steps of ten with NONE as zero.
 */
using UnityEngine;

public enum JotunStatType
{
    NONE = 0,
    GAME_PROGRESS = 10,
    JOTUN_KILL = 20,
    APPLE_COLLECTED = 30,
    GODSHRINE_FOUND = 40,
    PLAYER_DEATH = 50,
    GODPOWER_USED = 60
};

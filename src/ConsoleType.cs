/*
 * Console targets, with CONSOLE_ANY as zero before three specific consoles.
 */
using UnityEngine;

public enum ConsoleType
{
    CONSOLE_ANY,
    CONSOLE_XBOX_ONE,
    CONSOLE_PS4,
    CONSOLE_WII_U
};

/*
 * Names four analog stick axes: X and Y for each of the left and right sticks.
 */
using UnityEngine;

public enum AxisType
{
    StickLX,
    StickLY,
    StickRX,
    StickRY
};

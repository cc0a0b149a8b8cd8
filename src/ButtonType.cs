/*
 * Names sixteen controller inputs, numbered 0 to 15, from face buttons through stick clicks and
 * directions.
 */
using UnityEngine;

public enum ButtonType
{
    A,
    B,
    X,
    Y,
    R,
    L,
    ZR,
    ZL,
    Plus,
    Minus,

    StickL,
    StickR,
    Left,
    Right,
    Down,
    Up
};

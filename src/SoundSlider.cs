/*
 * Four volume sliders: MASTER at 0, then music, effects and ambience.
 */
using UnityEngine;

public enum SoundSlider
{
    MASTER,
    MUSIC,
    SFX,
    AMBIENCE
}

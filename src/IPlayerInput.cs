/*
 * Contract for one player's input: buttons, a direction and named axes, plus injected fake presses
 * and a fake direction, an enabled switch, cursor and focus state.
 */
using UnityEngine;

public interface IPlayerInput
{
    /// <summary>
    /// Every query takes bypassDisable, false by default, which relates to the enabled state set
    /// through SetEnabled.
    /// </summary>
    bool GetButton(string inputType, bool bypassDisable = false);
    bool GetButtonDown(string inputType, bool bypassDisable = false);
    bool GetButtonUp(string inputType, bool bypassDisable = false);

    Vector2 GetInputDirection(bool bypassDisable = false);
    float GetAxis(string axisName, bool bypassDisable = false);

    /// <summary>
    /// Held, down and up each get their own add and remove pair, taking string names like the
    /// getters.
    /// </summary>
    void AddFakeButton(string fakeButton);
    void RemoveFakeButton(string fakeButton);
    void AddFakeButtonDown(string fakeButtonDown);
    void RemoveFakeButtonDown(string fakeButtonDown);
    void AddFakeButtonUp(string fakeButtonUp);
    void RemoveFakeButtonUp(string fakeButtonUp);

    bool GetEnabled();
    void SetEnabled(bool value);

    Vector2 GetFakeDirection();
    void SetFakeDirection(Vector2 value);

    bool GetCursorActive();
    void SetCursorActive(bool value);

    bool GetOutOfFocusDisable();
    void SetOutOfFocusDisable(bool value);
};

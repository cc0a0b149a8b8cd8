/*
 * Answers button, axis and direction queries for Rewired player 0, gated by a nested disable count
 * and an out-of-focus flag. Fake inputs registered by name are checked first and report pressed
 * even while input is off. A fake direction replaces the stick whenever real input is blocked.
 * Every query first makes sure player 0 has a joystick.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerInput : IPlayerInput
{
	private bool _outOfFocusDisable = false;
	/// <summary>
	/// Each SetEnabled(false) adds one and each SetEnabled(true) removes one; input is live only at
	/// zero.
	/// </summary>
	private int _disableCount = 0;
	private Vector2 _fakeDirection;
	private bool _cursorActive = true;

	private List<string> _fakeButtonInputs = new List<string>();
	private List<string> _fakeButtonDownInputs = new List<string>();
	private List<string> _fakeButtonUpInputs = new List<string>();

	public bool GetButton(string inputType, bool bypassDisable = false)
    {
        CheckControllerAssignation();

		// Fake buttons are checked before the disable and focus checks, so they work even with
		// input off.
		if (_fakeButtonInputs.Contains(inputType))
		{
			return true;
		}

		// bypassDisable skips the disable count but not the out-of-focus flag.
		if (_disableCount == 0 || bypassDisable)
		{
			if (!_outOfFocusDisable)
			{
				return Rewired.ReInput.players.GetPlayer(0).GetButton(inputType);
			}
		}

		return false;
	}

	public bool GetButtonDown(string inputType, bool bypassDisable = false)
    {
        CheckControllerAssignation();

		if (_fakeButtonDownInputs.Contains(inputType))
		{
			return true;
		}

		if (_disableCount == 0 || bypassDisable)
		{
			if (!_outOfFocusDisable)
			{
				return Rewired.ReInput.players.GetPlayer(0).GetButtonDown(inputType);
			}
		}

        return false;
	}

	public bool GetButtonUp(string inputType, bool bypassDisable = false)
    {
        CheckControllerAssignation();

		if (_fakeButtonUpInputs.Contains(inputType))
		{
			return true;
		}

		if (_disableCount == 0 || bypassDisable)
		{
			if (!_outOfFocusDisable)
			{
				return Rewired.ReInput.players.GetPlayer(0).GetButtonUp(inputType);
			}
		}

		return false;
	}

	public Vector2 GetInputDirection(bool bypassDisable = false)
    {
        CheckControllerAssignation();

		if (_disableCount == 0 || bypassDisable)
		{
			if (!_outOfFocusDisable)
			{
				Vector2 returnVector;
				// Each raw axis is read per component and the result is normalized: a diagonal
				// (1,1) becomes about (0.707,0.707), and zero input stays zero.
				returnVector.x = Mathf.Abs(Rewired.ReInput.players.GetPlayer(0).GetAxisRaw("Horizontal")) > 0f ? Rewired.ReInput.players.GetPlayer(0).GetAxisRaw("Horizontal") : 0f;
				returnVector.y = Mathf.Abs(Rewired.ReInput.players.GetPlayer(0).GetAxisRaw("Vertical")) > 0f ? Rewired.ReInput.players.GetPlayer(0).GetAxisRaw("Vertical") : 0f;
				returnVector.Normalize();
				return returnVector;
			}
		}
		
		// The fake direction is returned only when real input is blocked and is never mixed with
		// it.
		return _fakeDirection;
	}

	public float GetAxis(string axisName, bool bypassDisable = false)
	{
	    CheckControllerAssignation();

		if (_disableCount == 0 || bypassDisable)
		{
			if(!_outOfFocusDisable)
			{		
				return Rewired.ReInput.players.GetPlayer(0).GetAxisRaw(axisName);
			}
		}

		// Unlike buttons and direction, axes have no fake source and read zero when blocked.
		return 0f; 
	}

	private void CheckControllerAssignation()
	{
		var characterPlayer = Rewired.ReInput.players.GetPlayer(0);
		if (characterPlayer.controllers.joystickCount == 0)
		{
			// If player 0 has no joystick, the most recently used joystick is assigned to it.
			characterPlayer.controllers.AddController(Rewired.ReInput.controllers.GetLastActiveController(Rewired.ControllerType.Joystick), true);
		}
	}

	#region Fake Buttons
	public void AddFakeButton(string fakeButton)
	{
		// Each fake button name is kept only once, so one Remove clears a name however many times
		// it was added.
		if (!_fakeButtonInputs.Contains(fakeButton))
		{
			_fakeButtonInputs.Add(fakeButton);
		}
	}

	public void RemoveFakeButton(string fakeButton)
	{
		if (_fakeButtonInputs.Contains(fakeButton))
		{
			_fakeButtonInputs.Remove(fakeButton);
		}
	}

	public void AddFakeButtonDown(string fakeButtonDown)
	{
		if (!_fakeButtonDownInputs.Contains(fakeButtonDown))
		{
			_fakeButtonDownInputs.Add(fakeButtonDown);
		}
	}

	public void RemoveFakeButtonDown(string fakeButtonDown)
	{
		if (_fakeButtonDownInputs.Contains(fakeButtonDown))
		{
			_fakeButtonDownInputs.Remove(fakeButtonDown);
		}
	}

	public void AddFakeButtonUp(string fakeButtonUp)
	{
		if (!_fakeButtonUpInputs.Contains(fakeButtonUp))
		{
			_fakeButtonUpInputs.Add(fakeButtonUp);
		}
	}

	public void RemoveFakeButtonUp(string fakeButtonUp)
	{
		if (_fakeButtonUpInputs.Contains(fakeButtonUp))
		{
			_fakeButtonUpInputs.Remove(fakeButtonUp);
		}
	}
	#endregion

	#region Setters and Getters
	public bool GetEnabled()
	{
		return _disableCount == 0;
	}

	public void SetEnabled(bool value)
	{
		if (value)
		{
			_disableCount--;
		}
		else
		{
			_disableCount++;
		}

		// Clamping stops surplus enables from building up credit: a count of 0 plus
		// SetEnabled(true) stays 0, and two disables followed by one enable leave 1, which is
		// still disabled.
		_disableCount = Mathf.Max(0, _disableCount);
	}

    public Vector2 GetFakeDirection()
    {
        return _fakeDirection;
    }

    public void SetFakeDirection(Vector2 value)
    {
        _fakeDirection = value;
    }

	public bool GetCursorActive()
	{
		return _cursorActive;
	}

	public void SetCursorActive(bool value)
	{
		_cursorActive = value;
	}
	#endregion

	#region Focus Methods
	public bool GetOutOfFocusDisable()
	{
		return _outOfFocusDisable;
	}

	public void SetOutOfFocusDisable(bool value)
	{
		_outOfFocusDisable = value;
	}
	#endregion
}

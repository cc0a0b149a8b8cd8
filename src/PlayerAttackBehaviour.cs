/*
 * An attack that starts while Attack is held and faces the input direction. The "CanCombo" and
 * "StopCombo" events open and close a window. Pressing Attack inside it turns to face the input
 * again and switches to _comboAnim. Terminating restores the animation saved at initiation.
 */
using UnityEngine;

public class PlayerAttackBehaviour : AttackBehaviour
{
	public float _releaseTime = 0.2f;

	public string _comboAnim;

	private bool _canCombo;

	private string _startAnim;

	protected override void InitiateInternal()
	{
		base.InitiateInternal();
		// Saved on each initiation so TerminateInternal can undo a combo switch.
		_startAnim = _animationName;
		_direction = JotunUtil.Input.GetInputDirection();
		// Zero input keeps the previous facing instead of clearing it.
		if (_direction.sqrMagnitude > 0f)
		{
			_lastActiveDirection = _direction;
		}
	}

	protected override void TerminateInternal()
	{
		base.TerminateInternal();
		_canCombo = false;
		_animationName = _startAnim;
	}

	protected override void ExecuteInternal()
	{
		base.ExecuteInternal();
		if (_canCombo && JotunUtil.Input.GetButtonDown("Attack"))
		{
			_direction = JotunUtil.Input.GetInputDirection();
			if (_direction.sqrMagnitude > 0f)
			{
				_lastActiveDirection = _direction;
			}
			_animationName = _comboAnim;
			// Clearing the flag allows only one combo per opened window.
			_canCombo = false;
		}
	}

	public override bool CanExecute()
	{
		return JotunUtil.Input.GetButton("Attack") && base.CanExecute();
	}

	protected override void EventTriggered(string eventName, string eventArg)
	{
		if (eventName == "CanCombo")
		{
			_canCombo = true;
		}
		else if (eventName == "StopCombo")
		{
			_canCombo = false;
		}
	}
}

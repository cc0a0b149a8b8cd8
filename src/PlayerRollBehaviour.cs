/*
 * A roll that starts on a Roll press with no base checks. It launches with an impulse along the
 * input, or along the last facing when there is no input. A "SlowDown" event drops to _slideSpeed
 * and then decelerates to zero. Releasing Attack after "CanDodgeAttack" marks a dodge attack,
 * which "DodgeAttackStart" then plays. Terminating stops the body and restores the animation.
 */
using UnityEngine;

public class PlayerRollBehaviour : AttackBehaviour
{
	public float _speed = 10f;

	public float _slowSpeed = 5f;

	/// <summary>
	/// Negative, so speed falls each second: from _slowSpeed 5 at -10 it reaches 0 after 0.5 s.
	/// </summary>
	public float _acceleration = -10f;

	public string _dodgeAttackName = "Dodge_Attack";

	private string _initialAnimName;

	private bool _isSlowingDown;

	private float _currentSpeed;

	private bool _canDodgeAttack;

	private bool _willDodgeAttack;

	protected override void Awake()
	{
		_initialAnimName = _animationName;
		base.Awake();
	}

	protected override void InitiateInternal()
	{
		base.InitiateInternal();
		_direction = JotunUtil.Input.GetInputDirection();
		if (_direction.sqrMagnitude > 0f)
		{
			_lastActiveDirection = _direction;
		}
		_manager.physicsManager.ApplyInternalImpulse(_speed * _lastActiveDirection);
		_isSlowingDown = false;
		_canDodgeAttack = false;
		_willDodgeAttack = false;
	}

	protected override void ExecuteInternal()
	{
		if (_isSlowingDown)
		{
			// Mathf.Max keeps the speed from going below zero.
			_currentSpeed = Mathf.Max(0f, _currentSpeed + _acceleration * Time.deltaTime);
			// Keeps the current direction of travel; a body at rest stays at rest, since its
			// normalized velocity is zero.
			_manager.physicsManager.ChangeVelocityInternal(_rigidbody.velocity.normalized * _currentSpeed);
		}
		// Uses the release of Attack, not the press.
		if (JotunUtil.Input.GetButtonUp("Attack") && _canDodgeAttack)
		{
			_willDodgeAttack = true;
		}
	}

	protected override void TerminateInternal()
	{
		_manager.physicsManager.ChangeVelocityInternal(Vector2.zero);
		_animationName = _initialAnimName;
		base.TerminateInternal();
	}

	public override bool CanExecute()
	{
		return JotunUtil.Input.GetButtonDown("Roll");
	}

	protected override void EventTriggered(string eventName, string eventArg)
	{
		if (eventName == "SlowDown")
		{
			_manager.physicsManager.ChangeVelocityInternal(_slowSpeed * _lastActiveDirection);
			_isSlowingDown = true;
			_currentSpeed = _slowSpeed;
		}
		else if (eventName == "CanDodgeAttack")
		{
			_canDodgeAttack = true;
		}
		else if (eventName == "DodgeAttackStart" && _willDodgeAttack)
		{
			_animationName = _dodgeAttackName;
			// Applies the new animation at once instead of waiting for a later update.
			UpdateAnimation();
		}
	}
}

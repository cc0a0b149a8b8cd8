/*
 * A charged attack held with the ChargedAttack button. After a "CanReleaseCharge" event, letting
 * go of the button switches to _releaseAnim and raises THORA_CHARGE_RELEASE. Until then, if
 * _allowDirectionChange is set, facing follows the input. Initiation and termination both restore
 * the animation captured in Awake.
 */
using UnityEngine;

public class PlayerChargedAttackBehaviour : AttackBehaviour
{
	public string _releaseAnim;

	public bool _allowDirectionChange = true;

	private bool _canRelease;

	private string _startAnim;

	protected override void Awake()
	{
		base.Awake();
		// Captured once here, so the serialized name stays the base that is restored.
		_startAnim = _animationName;
	}

	protected override void InitiateInternal()
	{
		base.InitiateInternal();
		_direction = JotunUtil.Input.GetInputDirection();
		_animationName = _startAnim;
		// Each charge must receive its own release event before it can be let go.
		_canRelease = false;
		if (_direction.sqrMagnitude > 0f)
		{
			_lastActiveDirection = _direction;
		}
	}

	protected override void TerminateInternal()
	{
		base.TerminateInternal();
		_animationName = _startAnim;
	}

	protected override void ExecuteInternal()
	{
		base.ExecuteInternal();
		// Letting go before the event arrives does nothing here; the charge keeps running.
		if (_canRelease && !JotunUtil.Input.GetButton("ChargedAttack"))
		{
			_animationName = _releaseAnim;
			_canRelease = false;
			TriggerBehaviourEvent(BehaviourEventType.THORA_CHARGE_RELEASE);
		}
		else if (_allowDirectionChange && _animationName != _releaseAnim)
		{
			_direction = JotunUtil.Input.GetInputDirection();
			if (_direction.sqrMagnitude > 0f)
			{
				_lastActiveDirection = _direction;
			}
		}
	}

	public override bool CanExecute()
	{
		return base.CanExecute() && JotunUtil.Input.GetButton("ChargedAttack");
	}

	protected override void EventTriggered(string eventName, string eventArg)
	{
		if (eventName == "CanReleaseCharge")
		{
			_canRelease = true;
		}
	}
}

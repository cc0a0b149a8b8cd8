/*
 * A god power that starts on a Power press when at least one charge is available. Initiation
 * spends a charge and plays the manager's current power animation.
 */
using UnityEngine;

public class PlayerPowerBehaviour : BaseBehaviour
{
	private string _defaultAnimationName;

	protected override void Awake()
	{
		base.Awake();
		_defaultAnimationName = _animationName;
	}

	protected override void InitiateInternal()
	{
		base.InitiateInternal();
		// An empty current animation falls back to the name captured in Awake.
		_animationName = JotunUtil.GodPowerManager.currentPowerAnimation == string.Empty ? _defaultAnimationName : JotunUtil.GodPowerManager.currentPowerAnimation;
		JotunUtil.GodPowerManager.UsePower();
		// Removes a faked Power press, which CanExecute checks.
		JotunUtil.Input.RemoveFakeButtonDown("Power");
	}

	protected override void TerminateInternal()
	{
		base.TerminateInternal();
	}

	protected override void ExecuteInternal()
	{
		base.ExecuteInternal();
	}

	public override bool CanExecute()
	{
		return JotunUtil.Input.GetButtonDown("Power") && JotunUtil.GodPowerManager.GetNumberAvailableCharges() > 0;
	}
}

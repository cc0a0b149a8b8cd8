using UnityEngine;

/// <summary>
/// A behaviour that cannot run again for _cooldown seconds after each run.
/// </summary>
public class CooldownBehaviour : BaseBehaviour
{
	public float _cooldown;

	protected bool _isOnCooldown;

	protected override void TerminateInternal()
	{
		base.TerminateInternal();
		// _cooldown is read here, so a subclass may change it during the run.
		_isOnCooldown = true;
		Invoke("EndCooldown", _cooldown);
	}

	public override bool CanExecute()
	{
		return !_isOnCooldown && base.CanExecute();
	}

	private void EndCooldown()
	{
		_isOnCooldown = false;
	}
}

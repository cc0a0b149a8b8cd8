/*
 * Makes the player invulnerable and shows the shield and effect objects for _invulnerabilityTime
 * seconds. Reactivating while active restarts the countdown; ResetPower ends it at once.
 */
using UnityEngine;

public class ShieldGodPower : BaseGodPower
{
	public GameObject _shieldObject;
	public GameObject _activeEffect;
	public float _invulnerabilityTime = 20.0f;
	private bool _isActive;

	private void Reset()
	{
		_type = GodPowerType.SHIELD;
	}

	public override void ActivatePower()
	{
		base.ActivatePower();
		if(!_isActive)
		{
			JotunUtil.PlayerPawn.isInvulnerable = true;
			_shieldObject.SetActive(true);
			_activeEffect.SetActive(true);
			_isActive = true;
		}
		// Cancelling first keeps a single pending deactivation, so repeated activations extend the
		// shield rather than stack.
		CancelInvoke("DeactivateInvulnerability");
		Invoke("DeactivateInvulnerability", _invulnerabilityTime);
	}

	private void DeactivateInvulnerability()
	{
		_isActive = false;
		JotunUtil.PlayerPawn.isInvulnerable = false;
		_shieldObject.SetActive(false);
		_activeEffect.SetActive(false);
	}

	public override void ResetPower()
	{
		base.ResetPower();
		if (_isActive)
		{
			CancelInvoke("DeactivateInvulnerability");
			DeactivateInvulnerability();
		}
	}
}

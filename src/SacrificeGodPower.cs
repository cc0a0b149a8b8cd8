/*
 * Trades defense for offense for _duration seconds. It enables a speed modifier, passes
 * _damageModifier to the player's AddDamageModifier, and removes extra health after each hit the
 * player takes. Activating again while active only restarts the timer.
 */
using UnityEngine;

public class SacrificeGodPower : BaseGodPower
{
	public PhysicsModifier _speedModifier;
	public float _duration = 60.0f;
	public float _damageModifier = 1.5f;
	public float _receivedDamageModifier = 1.5f;
	private bool _isActive;

	private void Reset()
	{
		_type = GodPowerType.SACRIFICE;
	}

	public override void ActivatePower()
	{
		base.ActivatePower();
		if (!_isActive)
		{
			_isActive = true;
			_speedModifier.gameObject.SetActive(true);
			JotunUtil.PlayerPawn.Damaged += DealExtraDamage;
			JotunUtil.PlayerPawn.AddDamageModifier(_damageModifier);
		}
		else
		{
			CancelInvoke("DeactivateSacrifice");
		}
		Invoke("DeactivateSacrifice", _duration);
	}

	private void DeactivateSacrifice()
	{
		_speedModifier.gameObject.SetActive(false);
		JotunUtil.PlayerPawn.Damaged -= DealExtraDamage;
		JotunUtil.PlayerPawn.RemoveDamageModifier(_damageModifier);
		_isActive = false;
	}

	private void DealExtraDamage(DamageDefine define)
	{
		// With _receivedDamageModifier 1.5, a 10-point hit removes 5 more health, never going
		// below zero.
		JotunUtil.PlayerPawn.health = Mathf.Max(JotunUtil.PlayerPawn.health - (_receivedDamageModifier - 1.0f) * define.damage, 0.0f);
	}

	public override void ResetPower()
	{
		if (_isActive)
		{
			DeactivateSacrifice();
			CancelInvoke("DeactivateSacrifice");
		}
		base.ResetPower();
	}
}

/*
 * Raises a shield toward the source of any non-zero damage to _shieldedPawn. A hit sets the facing
 * and allows CanExecute. The flag stays set until termination.
 */
using UnityEngine;

public class ShieldBehaviour : BaseBehaviour
{
	public Pawn _shieldedPawn;

	private bool _showShield;

	protected override void OnEnable()
	{
		_shieldedPawn.Damaged += ShowShield;
		base.OnEnable();
	}

	protected override void OnDisable()
	{
		_shieldedPawn.Damaged -= ShowShield;
		base.OnDisable();
	}

	protected override void InitiateInternal()
	{
		base.InitiateInternal();
		_lastActiveDirection = _direction;
	}

	protected override void ExecuteInternal()
	{
	}

	protected override void TerminateInternal()
	{
		_showShield = false;
		base.TerminateInternal();
	}

	public override bool CanExecute()
	{
		return base.CanExecute() && _showShield;
	}

	private void ShowShield(DamageDefine define)
	{
		if (define.damage != 0f)
		{
			// Points from the body to the damage origin, without normalizing.
			_direction = define.origin - (Vector2)_rigidbody.transform.position;
			_lastActiveDirection = _direction;
			_showShield = true;
		}
	}
}

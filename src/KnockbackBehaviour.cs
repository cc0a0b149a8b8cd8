using UnityEngine;

/// <summary>
/// After a KNOCKBACK hit, pushes the body away from the hit origin at typeValues[0] units per
/// second for typeValues[1] seconds.
/// </summary>
public class KnockbackBehaviour : BaseBehaviour
{
	private Pawn _pawn;

	private Vector2 _velocity;

	private float _timer;

	protected override void Awake()
	{
		base.Awake();
		_pawn = _rigidbody.GetComponentInChildren<Pawn>();
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		_pawn.Damaged += PawnDamaged;
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		_pawn.Damaged -= PawnDamaged;
	}

	public override bool CanExecute()
	{
		return _timer > 0f && base.CanExecute();
	}

	protected override void ExecuteInternal()
	{
		base.ExecuteInternal();
		_manager.physicsManager.ChangeVelocityInternal(_velocity);
		_timer -= Time.deltaTime;
		if (_timer <= 0f)
		{
			Terminate();
		}
	}

	protected override void AnimationComplete()
	{
		// Ends with its push time, not with its clip.
	}

	private void PawnDamaged(DamageDefine damageDefine)
	{
		// A new hit restarts the push, also during one.
		if (damageDefine.IsDamageType(DamageType.KNOCKBACK))
		{
			_velocity = (_rigidbody.position - damageDefine.origin).normalized * damageDefine.typeValues[0];
			_timer = damageDefine.typeValues[1];
		}
	}
}

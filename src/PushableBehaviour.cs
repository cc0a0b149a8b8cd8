/*
 * A pushed state that multiplies body mass while active. It ends when speed drops below 0.1, or
 * after _pushTimeLimit seconds if that is positive. With _onlyPushWhenDamaged, it can start only
 * after damage since the last push.
 */
using UnityEngine;

public class PushableBehaviour : BaseBehaviour
{
	public float _massMultiplier = 1f;

	public bool _onlyPushWhenDamaged;

	public float _pushTimeLimit;

	private Pawn _pawn;

	private bool _isDamaged;

	protected override void Awake()
	{
		base.Awake();
		_pawn = _rigidbody.transform.GetComponentInChildren<Pawn>();
	}

	protected override void OnEnable()
	{
		_pawn.Damaged += PawnDamaged;
		base.OnEnable();
	}

	protected override void OnDisable()
	{
		_pawn.Damaged -= PawnDamaged;
		base.OnDisable();
	}

	public override bool CanExecute()
	{
		return base.CanExecute() && (!_onlyPushWhenDamaged || _isDamaged);
	}

	protected override void InitiateInternal()
	{
		if (_pushTimeLimit > 0f)
		{
			// Invoked by method name; TerminateInternal cancels it if the push ends earlier.
			Invoke("Terminate", _pushTimeLimit);
		}
		_rigidbody.mass *= _massMultiplier;
		base.InitiateInternal();
	}

	protected override void ExecuteInternal()
	{
		// A squared speed of 0.01 is a speed of 0.1.
		if (_rigidbody.velocity.sqrMagnitude < 0.01f)
		{
			Terminate();
		}
	}

	protected override void TerminateInternal()
	{
		// Dividing by the same multiplier restores the mass set before the push.
		_rigidbody.mass /= _massMultiplier;
		CancelInvoke("Terminate");
		// Clearing the flag means the next push needs fresh damage.
		_isDamaged = false;
	}

	private void PawnDamaged(DamageDefine damageDefine)
	{
		_isDamaged = true;
	}
}

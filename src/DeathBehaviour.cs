using UnityEngine;

/// <summary>
/// Runs once when the pawn's health reaches 0 and cannot be interrupted; the body holds its clip's
/// last frame until the pawn has health again, and it can then run again on the next death.
/// </summary>
public class DeathBehaviour : BaseBehaviour
{
	protected Pawn _pawn;

	private bool _hasDied;

	protected override void Awake()
	{
		base.Awake();
		_pawn = _rigidbody.GetComponentInChildren<Pawn>();
	}

	protected override void InitiateInternal()
	{
		base.InitiateInternal();
		_hasDied = true;
	}

	protected override void ExecuteInternal()
	{
		base.ExecuteInternal();
		if (_pawn.health > 0f)
		{
			Terminate();
		}
	}

	protected override void AnimationComplete()
	{
	}

	public override bool CanExecute()
	{
		if (_pawn.health > 0f)
		{
			_hasDied = false;
			return false;
		}
		return !_hasDied && base.CanExecute();
	}

	public override bool CanBeInterrupted()
	{
		return false;
	}
}

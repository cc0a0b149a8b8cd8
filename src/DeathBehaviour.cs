using UnityEngine;

/// <summary>
/// Runs once when the pawn's health reaches 0, cannot be interrupted and ends with its clip; it can
/// run again only after the pawn has had health again.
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

using UnityEngine;

/// <summary>
/// An attack on the closest target within _range: it faces the target at start and keeps aiming
/// while CanTurn allows; it ends with its clip.
/// </summary>
public class AttackTargetBehaviour : AttackBehaviour
{
	public ObjectTarget _targetObject;

	public float _range;

	public override bool CanExecute()
	{
		// The target source may return a target farther than asked, so the range is checked here.
		GameObject target = _targetObject.GetClosestTarget(transform, _range);
		return target != null && Vector2.Distance(target.transform.position, _rigidbody.position) <= _range && base.CanExecute();
	}

	protected override void InitiateInternal()
	{
		base.InitiateInternal();
		Aim();
	}

	protected override void ExecuteInternal()
	{
		base.ExecuteInternal();
		if (CanTurn())
		{
			Aim();
		}
	}

	private void Aim()
	{
		_direction = ((Vector2)_targetObject.GetClosestTarget(transform, _range).transform.position - _rigidbody.position).normalized;
		_lastActiveDirection = _direction;
	}
}

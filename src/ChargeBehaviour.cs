using UnityEngine;

/// <summary>
/// Charges the body toward a target at _speed until the clip ends.
/// </summary>
public class ChargeBehaviour : BaseBehaviour
{
	public float _speed = 10f;

	protected override void InitiateInternal()
	{
		base.InitiateInternal();
		// The target is this behaviour's first child, where PlayerChargeBehaviour places it; it is
		// read at each start, as the subclass creates it after base.Awake and moves it before each start.
		_direction = ((Vector2)transform.GetChild(0).position - _rigidbody.position).normalized;
		_lastActiveDirection = _direction;
	}

	protected override void ExecuteInternal()
	{
		base.ExecuteInternal();
		_manager.physicsManager.ChangeVelocityInternal(_speed * _direction);
	}
}

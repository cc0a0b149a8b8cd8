using UnityEngine;

/// <summary>
/// Walks toward a random point inside _zone, picking a new point on arrival.
/// </summary>
public class ZoneWanderBehaviour : WalkBehaviour
{
	public Collider2D _zone;

	protected Vector2 _targetPosition;

	public override bool CanExecute()
	{
		return _zone != null;
	}

	protected override void InitiateInternal()
	{
		PickTargetPosition();
		base.InitiateInternal();
	}

	protected override void ExecuteInternal()
	{
		// Arrived when within one frame's travel, as the patrol does.
		if (Vector2.Distance(_rigidbody.position, _targetPosition) <= _speed * Time.deltaTime)
		{
			PickTargetPosition();
		}
		_direction = GetNewDirection();
		base.ExecuteInternal();
	}

	protected virtual Vector2 GetNewDirection()
	{
		return (_targetPosition - _rigidbody.position).normalized;
	}

	/// <summary>
	/// A random point of the zone's bounds, which is inside the zone for a box zone.
	/// </summary>
	private void PickTargetPosition()
	{
		Bounds bounds = _zone.bounds;
		_targetPosition = new Vector2(Random.Range(bounds.min.x, bounds.max.x), Random.Range(bounds.min.y, bounds.max.y));
	}
}

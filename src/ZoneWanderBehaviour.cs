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
	/// A random point of the zone's bounds that lies inside the zone, as a circle or polygon does not
	/// fill its bounds; after ten misses the last point is kept.
	/// </summary>
	private void PickTargetPosition()
	{
		Bounds bounds = _zone.bounds;
		for (int i = 0; i < 10; i++)
		{
			_targetPosition = new Vector2(Random.Range(bounds.min.x, bounds.max.x), Random.Range(bounds.min.y, bounds.max.y));
			if (_zone.OverlapPoint(_targetPosition))
			{
				break;
			}
		}
	}
}

/*
 * Moves the rigidbody along _direction at _speed times a modifier, and ends the behaviour once the
 * direction is zero. When _collisionAvoidanceLength is positive, it casts a ray ahead at most once
 * per _raycastDelay seconds and turns 90 degrees if something solid is hit. A "SpeedModifier"
 * event sets the multiplier, which is reset to 1 on every initiation.
 */
using System.Globalization;
using UnityEngine;

public class MoveBehaviour : BaseBehaviour
{
	public float _speed = 5f;

	public float _collisionAvoidanceLength;

	public float _raycastDelay;

	protected Collider2D _firstCollider;

	protected int _selfCollisionLayer;

	private float _speedModifier = 1f;

	private float _lastRaycastTime;

	protected override void Awake()
	{
		base.Awake();
		// Sets the last raycast time in the past so the first execution may raycast at once.
		_lastRaycastTime = Time.time - _raycastDelay;
		_firstCollider = _rigidbody.GetComponentInChildren<Collider2D>();
		if (_firstCollider != null)
		{
			// The mask for avoidance raycasts comes from this layer; if no collider is found, it
			// stays at layer 0.
			_selfCollisionLayer = _firstCollider.gameObject.layer;
		}
	}

	protected override void ExecuteInternal()
	{
		if (_direction.sqrMagnitude > 0f)
		{
			_lastActiveDirection = _direction;
			if (_collisionAvoidanceLength > 0f && Time.time - _lastRaycastTime > _raycastDelay)
			{
				int layerMask = JotunUtil.GetLayerMaskFromLayer(_selfCollisionLayer);
				RaycastHit2D[] hits = Physics2D.RaycastAll(_rigidbody.position, _direction, _collisionAvoidanceLength, layerMask);
				foreach (RaycastHit2D hit in hits)
				{
					// A fraction of 0 means the ray started inside the collider, so such hits are
					// skipped, as are triggers, this body and pairs set to ignore each other.
					if (hit.fraction > 0f && !hit.collider.isTrigger && hit.rigidbody != _rigidbody && !Physics2D.GetIgnoreCollision(_firstCollider, hit.collider))
					{
						// Rotates the direction 90 degrees counterclockwise: (1,0) becomes (0,1).
						_lastActiveDirection = new Vector2(-_direction.y, _direction.x);
						break;
					}
				}
				// The time is stamped whether or not something was hit, which throttles the casts.
				_lastRaycastTime = Time.time;
			}
			_manager.physicsManager.ChangeVelocityInternal(_speed * _speedModifier * _lastActiveDirection);
		}
		else
		{
			Terminate();
		}
	}

	protected override void InitiateInternal()
	{
		_speedModifier = 1f;
		base.InitiateInternal();
	}

	public override bool CanExecute()
	{
		return _direction.magnitude > 0f;
	}

	protected override void EventTriggered(string eventName, string eventArg)
	{
		if (eventName == "SpeedModifier")
		{
			// Parsing uses the invariant culture, so "0.5" is read with a dot in any locale; text
			// that is not a number throws.
			_speedModifier = float.Parse(eventArg, CultureInfo.InvariantCulture);
		}
	}
}

/*
 * Moves the pawn away from a target by steering toward one of a fixed set of evade points.
 * FollowBehaviour's frame step takes the point from GetTargetPoint, then calls this class's range
 * check and direction. The range test uses the target's distance while the motion aims at the
 * chosen point. _lastReachedPoint carries over between frames and is cleared on each initiation.
 */
using UnityEngine;

public class EvadeBehaviour : FollowBehaviour {
	public Transform[] _evadePoints;

	/// <summary>
	/// The point last reached within one frame's travel; it is skipped when choosing, so the pawn
	/// does not pick the point it is standing on.
	/// </summary>
	private Transform _lastReachedPoint;

	protected override void InitiateInternal() {
		_lastReachedPoint = null;
		base.InitiateInternal();
	}
	protected override bool CheckIfOutOfRange(Vector2 followPoint) {
		// Range is measured to the closest target rather than to followPoint: the behaviour ends
		// when that target is farther than _distance or nearer than _minDistance.
		float sqrDist = (_target.GetClosestTarget(this.transform, this._distance).transform.position - this._rigidbody.transform.position).sqrMagnitude;
		return (sqrDist > this._distance * this._distance || sqrDist < this._minDistance * this._minDistance);
	}
	protected override Vector2 GetNewDirection(Vector2 closestTarget) {
		return (closestTarget - this._rigidbody.position).normalized;
	}
	protected override Vector2 GetTargetPoint() {
		return GetBestEvadePoint();
	}

	private Vector2 GetBestEvadePoint() {
		Vector2 dir = _target.GetClosestTarget(this.transform, this._distance).transform.position - (Vector3)this._rigidbody.position;

		foreach (Transform evadePoint in _evadePoints) {
			// A point counts as reached within one frame's movement, _speed times deltaTime; if
			// several qualify, the last in the array wins.
			if(Vector2.Distance(this._rigidbody.position, evadePoint.position) <= _speed * Time.deltaTime) {
				_lastReachedPoint = evadePoint;
			}
		}

		Vector2 evadePosition = Vector2.zero;
		// Dot values lie in -1..1, so any eligible point replaces this start; e.g. a point
		// straight away from the target (dot -1) beats a sideways one (dot 0).
		float minDot = float.MaxValue;
		foreach (Transform evadePoint in _evadePoints) {
			if (evadePoint == _lastReachedPoint) { continue; }
			// Dot of the direction to the point with the direction to the target; the lowest dot
			// wins. With no eligible points this returns Vector2.zero.
			float dirDot = Vector2.Dot(((Vector2)evadePoint.position - this._rigidbody.position).normalized, dir.normalized);
			if (dirDot < minDot) {
				evadePosition = evadePoint.position;
				minDot = dirDot;
			}
		}

		return evadePosition;
	}
}

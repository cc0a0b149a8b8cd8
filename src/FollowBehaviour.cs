/*
 * Walks toward the closest target of _target while it stays between _minDistance and _distance.
 * Each frame ExecuteInternal takes a point from GetTargetPoint and passes it through the
 * pathfinder if one is set. It then either terminates when out of range or sets the direction for
 * WalkBehaviour to move along. Subclasses change the motion by overriding these three virtual
 * steps.
 */
using UnityEngine;

public class FollowBehaviour : WalkBehaviour {
	public ObjectTarget _target;
	public BasePathfinder _pathfinder;
	public float _distance;
	public float _minDistance;

	protected override void ExecuteInternal() {
		Vector2 targetPoint = GetTargetPoint();
		// The range check and direction below then use the pathfinder's point, not the raw target.
		if(_pathfinder != null) { targetPoint = _pathfinder.CalculateTargetPoint(_rigidbody.position, targetPoint, _firstCollider); }
		
		if (CheckIfOutOfRange(targetPoint)) {
			this.Terminate();
		} else {			
			this._direction = GetNewDirection(targetPoint);
			// Saving the heading lets turning subclasses rotate from last frame's direction.
			this._lastActiveDirection = this._direction;
			base.ExecuteInternal();
		}
	}
	protected virtual bool CheckIfOutOfRange(Vector2 followPoint) {
		float sqrDist = (followPoint - this._rigidbody.position).sqrMagnitude;
		return (sqrDist > this._distance * this._distance || sqrDist < this._minDistance * this._minDistance);
	}
	protected virtual Vector2 GetNewDirection(Vector2 closestTarget) {
		return (closestTarget - this._rigidbody.position).normalized;
	}
	protected virtual Vector2 GetTargetPoint() {
		return (Vector2)this._target.GetClosestTarget(this.transform, this._distance).transform.position;
	}

	public override bool CanExecute() {
		if (this._target == null) {
			return false;
		}
		float sqrDist = (this._target.GetClosestTarget(this.transform, this._distance).transform.position - this._rigidbody.transform.position).sqrMagnitude;
		// Strict comparisons here versus non-strict ones in CheckIfOutOfRange: a target exactly at
		// _distance cannot start the behaviour but does not stop a running one.
		return sqrDist < this._distance * this._distance && sqrDist > this._minDistance * this._minDistance;
	}

}

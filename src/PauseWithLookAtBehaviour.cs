/*
 * A pause that turns to face the closest target every frame, searching at unlimited range, and
 * saves that heading as the last active direction.
 */
using UnityEngine;

public class PauseWithLookAtBehaviour : PauseBehaviour {
	public ObjectTarget _targetObject;
	protected override void ExecuteInternal() {
		GameObject closestTarget = _targetObject.GetClosestTarget(this.transform, float.MaxValue);
		this._direction = ((Vector2)closestTarget.transform.position - this._rigidbody.position).normalized;
		this._lastActiveDirection = this._direction;
		base.ExecuteInternal();
	}

}

/*
 * Turns ZoneWanderBehaviour's heading toward _targetPosition gradually, at most _turnSpeed degrees
 * per second from the last active direction.
 */
using UnityEngine;

public class FlowingWanderBehaviour : ZoneWanderBehaviour {
	public float _turnSpeed = 40;
	protected override Vector2 GetNewDirection() {
		Vector2 newDirection = (this._targetPosition - (Vector2)this._rigidbody.transform.position).normalized;
		Vector2 returnDirection = newDirection;
		// A zero direction, as when already on the target, is returned as is instead of rotating
		// toward nothing.
		if (newDirection != this._lastActiveDirection && newDirection != Vector2.zero)	 {
			Quaternion wantedRotation = Quaternion.FromToRotation(this._lastActiveDirection, newDirection);
			Quaternion stepRotation = Quaternion.RotateTowards(Quaternion.identity, wantedRotation, Time.deltaTime * _turnSpeed);
			returnDirection = (Vector2)(stepRotation * (Vector3)this._lastActiveDirection);
		}
		return returnDirection;
	}
}

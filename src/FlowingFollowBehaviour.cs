/*
 * Follows a target like FollowBehaviour but turns gradually and aims at a randomly offset point.
 * Each initiation picks a new offset that is added to every target point.
 */
using UnityEngine;

public class FlowingFollowBehaviour : FollowBehaviour {
	public float _randomOffset;
	private Vector2 _randomVectorOffset;
	public float _turnSpeed = 40;

	protected override Vector2 GetNewDirection(Vector2 closestTarget) {
		Vector2 newDirection = (closestTarget - (Vector2)this._rigidbody.transform.position).normalized;
		Vector2 returnDirection = newDirection;
		// The last heading rotates toward the wanted one by at most _turnSpeed degrees per second;
		// e.g. at 40 and 0.02 s frames it turns 0.8 degrees per frame.
		if (newDirection != this._lastActiveDirection && newDirection != Vector2.zero) {
			Quaternion wantedRotation = Quaternion.FromToRotation(this._lastActiveDirection, newDirection);
			Quaternion stepRotation = Quaternion.RotateTowards(Quaternion.identity, wantedRotation, Time.deltaTime * _turnSpeed);
			returnDirection = (Vector2)(stepRotation * (Vector3)this._lastActiveDirection);

		}
		return returnDirection;
	}
	protected override Vector2 GetTargetPoint() {
		return base.GetTargetPoint() + this._randomVectorOffset;
	}
	protected override void InitiateInternal() {
		// Each component lies in -_randomOffset.._randomOffset, so the offset fills a square.
		this._randomVectorOffset = new Vector2((Random.value - .5f) * 2, (Random.value - .5f) * 2) * _randomOffset;
		base.InitiateInternal();
	}
}

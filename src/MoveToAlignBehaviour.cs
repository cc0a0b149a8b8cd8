/*
 * Follows a target but aims at the nearest point lined up with it along one of the _alignOn axes.
 * For each axis, the pawn's offset from the target is projected onto the axis. The point is pulled
 * back if a ray from the target hits a listed layer, and the candidate nearest the pawn wins.
 */
using UnityEngine;
using System.Collections.Generic;

public class MoveToAlignBehaviour : FollowBehaviour {

	public List<Vector2> _alignOn = new List<Vector2>();
	public float _avoidCollisionBy = 5;
	public List<LayerType> _collisionTypes = new List<LayerType>();

	protected override Vector2 GetTargetPoint() {
		Vector2 targetPoint = base.GetTargetPoint();
		Vector3 selfPositionProjected = this._rigidbody.position - targetPoint;
		Vector2 newTargetPoint = Vector2.zero;

		float minSqrDist = float.MaxValue;
		foreach (Vector2 alignVector in _alignOn) {
			// E.g. target (0,0), pawn (3,4): axis (1,0) gives (3,0) at squared distance 16, axis
			// (0,1) gives (0,4) at 9, so (0,4) wins.
			Vector2 projection = targetPoint + (Vector2)Vector3.Project(selfPositionProjected, alignVector);

			int collisionMask = 0;
			foreach (LayerType collisionType in _collisionTypes) {
				// Each LayerType value is used as a bit index in the mask.
				collisionMask += 1 << (int)collisionType;
			}
			Vector2 toProjection = projection - targetPoint;
			// The ray reaches _avoidCollisionBy past the projection, so a wall just beyond it also
			// pulls the point back to that margin from the hit.
			RaycastHit2D hitInfo = Physics2D.Raycast(targetPoint, toProjection.normalized, toProjection.magnitude + _avoidCollisionBy, collisionMask);
			if (hitInfo.collider != null) {
				projection = hitInfo.point - (hitInfo.point - targetPoint).normalized * _avoidCollisionBy;
			}
			float sqrDist = (projection - this._rigidbody.position).sqrMagnitude;
			if (sqrDist < minSqrDist) {
				newTargetPoint = projection;
				minSqrDist = sqrDist;
			}
		}

		// An empty _alignOn list returns Vector2.zero.
		return newTargetPoint;
	}
}

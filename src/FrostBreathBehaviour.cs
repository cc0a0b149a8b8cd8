/*
 * An attack that, when interrupted, moves the body to the average position of the sprite's child
 * colliders before the base interrupt runs.
 */
using UnityEngine;

public class FrostBreathBehaviour : AttackTargetBehaviour {

	protected override void TerminateInternal() {
		base.TerminateInternal();
	}

	protected override void InterruptInternal() {
		CenterOnColliders();
		base.InterruptInternal();
	}
	
	private void CenterOnColliders() {
		Vector3 centerPosition = Vector3.zero;
		Collider2D[] childColliders2D = this._sprite.gameObject.GetComponentsInChildren<Collider2D>();
		foreach(Collider2D childCollider2d in childColliders2D) {
			centerPosition += childCollider2d.transform.position;
		}

		// A sum of exactly zero, including when there are no colliders, leaves the position
		// unchanged and skips dividing by a zero count.
		if(centerPosition != Vector3.zero) {
			this._rigidbody.transform.position = centerPosition / childColliders2D.Length;
		}
	}
}

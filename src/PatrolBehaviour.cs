/*
 * Walks the pawn around _wayPoints in a loop, going back to the first after the last, and aims
 * WalkBehaviour's direction at the current point each frame.
 */
using UnityEngine;

public class PatrolBehaviour : WalkBehaviour {
	public GameObject[] _wayPoints;
	private int _currentWayPoint;

	protected override void ExecuteInternal() {
		// A point is reached within one frame's travel; e.g. speed 5 at 0.02 s frames gives 0.1
		// units.
		if (Vector2.Distance(this._rigidbody.transform.position, this._wayPoints[this._currentWayPoint].transform.position) < this._speed * Time.deltaTime) {
			this._currentWayPoint++;
		}

		if (this._currentWayPoint >= this._wayPoints.Length) {
			this._currentWayPoint = 0;
		}
		this._direction = (Vector2)(this._wayPoints[this._currentWayPoint].transform.position - this._rigidbody.transform.position).normalized;

		base.ExecuteInternal();
	}

	public override bool CanExecute() {
		// Indexing _wayPoints each frame needs at least one entry.
		return _wayPoints.Length > 0;
	}
}

/*
 * Walks the pawn through _wayPoints in order, once, and terminates after the last, setting the
 * direction each frame before WalkBehaviour moves it.
 */
using UnityEngine;

public class FleeBehaviour : WalkBehaviour {
	public GameObject[] _wayPoints;
	private int _currentWayPoint;
	public float _wayPointActivationDistance = 1f;

	protected override void ExecuteInternal() {
		// A waypoint is passed when within the activation distance plus one frame's travel.
		if (Vector2.Distance(this._rigidbody.transform.position, this._wayPoints[this._currentWayPoint].transform.position) <= _wayPointActivationDistance + this._speed * Time.deltaTime) {
			this._currentWayPoint++;
		}
		if (this._currentWayPoint >= this._wayPoints.Length) {
			Terminate();
			return;
		} else {
			this._direction = (Vector2)(this._wayPoints[this._currentWayPoint].transform.position - this._rigidbody.transform.position).normalized;
		}
		base.ExecuteInternal();
	}

	public override bool CanExecute() {
		// _currentWayPoint is private and only grows, so once the route is done this stays false.
		return _wayPoints.Length > 0 && _currentWayPoint < _wayPoints.Length;
	}

}

/*
 * A two-stage slam: the inspector animation plays, then _slamAnimOut, and completing that ends the
 * behaviour facing down.
 */
using UnityEngine;

public class SlamBehaviour : AttackTargetBehaviour {
	public string _slamAnimOut;
	private string _slamAnim;

	protected override void Awake() {
		// The first animation is saved before base Awake so each initiation can restore it after
		// it was switched to the out animation.
		this._slamAnim = this._animationName;
		base.Awake();
	}

	protected override void InitiateInternal() {
		this._animationName = _slamAnim;
		base.InitiateInternal();
		
	}

	protected override void TerminateInternal() {
		_lastActiveDirection = new Vector2(0, -1);
		base.TerminateInternal();
	}

	protected override void AnimationComplete() {
		if (_animationName == _slamAnim) {
			_animationName = _slamAnimOut;
		} else {
			Terminate();
		}
	}
}

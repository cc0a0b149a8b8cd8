/*
 * Summons in three animation phases. The spawner turns on when the in animation completes and
 * stays on for _loopTime seconds of the loop animation. It turns off as the out animation starts,
 * and completing out terminates.
 */
using UnityEngine;

public class LoopSummonBehaviour : SummonBehaviour {
	public string _inAnimation;
	public string _loopAnimation;
	public string _outAnimation;
	public float _loopTime;
	private float _loopTimer;

	protected override void Awake() {
		this._animationName = _inAnimation;
		base.Awake();
	}

	protected override void InitiateInternal() {
		_animationName = _inAnimation;
		_loopTimer = _loopTime;
		base.InitiateInternal();
	}
	protected override void TerminateInternal() {
		_spawner.SetActive(false);
		base.TerminateInternal();
	}
	protected override void ExecuteInternal() {
		base.ExecuteInternal();
		// The timer counts only during the loop animation and stops once expired, so the switch to
		// out happens once.
		if (this._animationName == _loopAnimation && _loopTimer > 0) {
			_loopTimer -= Time.deltaTime;
			if (_loopTimer <= 0) {
				_spawner.SetActive(false);
				_animationName = _outAnimation;
			}
		}
	}

	/// <summary>
	/// Completing the loop animation changes nothing, so only the timer ends that phase.
	/// </summary>
	protected override void AnimationComplete() {
		if (_animationName == _inAnimation) {
			_animationName = _loopAnimation;
			_spawner.SetActive(true);
		} else if(_animationName == _outAnimation) {
			Terminate();
		}
	}
}

/*
 * Plays a death sequence: fall, a vulnerable pose that waits for a hit, dying, dead, then destroy
 * on another hit. During the run, damage is zeroed and the Damaged handler attached; hits move
 * vulnerable to dying and dead to destroy. If the animator is already in a vulnerable clip at
 * initiation, dying starts at once. The toggle lists flip each object's active state when dying
 * starts and when the sequence ends.
 */
using UnityEngine;

public class OutroBehaviour : DeathBehaviour {
	public string _fallAnimation;
	public string _vulnerableAnimation;
	public string _alternateVulnerableAnimation;
	public string _dyingAnimation;
	public string _deadAnimation;
	public string _destroyAnimation;
	public GameObject[] _toggleWhenDying;
	public GameObject[] _toggleWhenDone;

	protected override void Awake() {
		base.Awake();
		this._animationName = _fallAnimation;
	}

	protected override void InitiateInternal() {
		base.InitiateInternal();
		this._pawn.damage = 0f;
		_pawn.Damaged += new Pawn.EventHandler(PawnDamaged);
		// Clip names are matched by prefix.
		if (_animator.CurrentClip.name.StartsWith(_vulnerableAnimation) || _animator.CurrentClip.name.StartsWith(_alternateVulnerableAnimation)) {
			SetDying();
		}
	}
	protected override void TerminateInternal() {
		base.TerminateInternal();
		_pawn.Damaged -= new Pawn.EventHandler(PawnDamaged);
		foreach (GameObject toggle in _toggleWhenDone) {
			toggle.SetActive(!toggle.activeSelf);
		}
	}
	protected override void AnimationComplete() {
		if (this._animationName == _fallAnimation) {
			this._animationName = _vulnerableAnimation;
		} else if (this._animationName == _dyingAnimation) {
			this._animationName = _deadAnimation;
		} else {
			this.Terminate();
		}
	}

	private void PawnDamaged(DamageDefine damageDefine) {
		if (this._animationName == _vulnerableAnimation) {
			SetDying();
		} else if (this._animationName == _deadAnimation) {
			this._animationName = _destroyAnimation;
		}
	}

	private void SetDying() {
		_animationName = _dyingAnimation;
		foreach (GameObject toggle in _toggleWhenDying) {
			// Objects are flipped rather than set, so each ends opposite to its state at that
			// moment.
			toggle.SetActive(!toggle.activeSelf);
		}
	}
}

/*
 * Knocks the pawn down once enough damage builds up, then plays in, idle and out animations. The
 * Damaged handler is attached while the component is enabled. Before execution it adds damage and
 * arms _startKnockdown when the total reaches _damageRequired. During execution, reaching
 * _maxDamage or the idle timer running out sets _willStandUp, which turns idle into the out
 * animation. Completing any other animation terminates.
 */
using UnityEngine;

public class KOBehaviour : AttackBehaviour {
	public string _inAnimation;
	public string _outAnimation;
	public string _idleAnimation;
	public string _hurtAnimation;
	public float _idleTime;
	public float _damageRequired;
	public float _maxDamage;
	private bool _willStandUp;
	private float _damageReceived;
	private float _idleTimer;
	private bool _startKnockdown;

	protected override void Awake() {
		this._animationName = _inAnimation;
		base.Awake();
	}
	protected override void OnEnable() {
		base.OnEnable();
		this._damageReceived = 0;
		this._startKnockdown = false;
		this._pawn.Damaged += new Pawn.EventHandler(PawnDamaged);
	}

	protected override void OnDisable() {
		base.OnDisable();
		this._pawn.Damaged -= new Pawn.EventHandler(PawnDamaged);
	}

	protected override void InitiateInternal() {
		base.InitiateInternal();
		this._damageReceived = 0;
		this._animationName = _inAnimation;
		_willStandUp = false;
		// Clearing the flag means the next knockdown needs fresh damage.
		_startKnockdown = false;
	}

	protected override void TerminateInternal() {
		base.TerminateInternal();
		this._damageReceived = 0;
		ChangeDirectionToDown();
	}

	protected override void ExecuteInternal() {
		base.ExecuteInternal();
		// _idleTimer is only set when the in animation completes, so the countdown starts once the
		// pawn is down.
		if (_idleTimer > 0) {
			_idleTimer -= Time.deltaTime;
			if (_idleTimer <= 0) {
				StandUp();
			}
		}
		// Standing waits until idle is current, so a request during the in or hurt animation takes
		// effect after it.
		if (_willStandUp && _animationName == _idleAnimation) {
			_animationName = _outAnimation;
			_willStandUp = false;
		}
	}

	protected virtual bool CanBeKnockedDown() {
		return true;
	}
	public override bool CanExecute() {
		// A _damageRequired of zero lets it run without any damage.
		return (_startKnockdown || this._damageRequired == 0) && base.CanExecute();
	}

	protected override void AnimationComplete() {
		if (_animationName == _inAnimation) {
			_animationName = _idleAnimation;
			_idleTimer = _idleTime;
		} else if (_animationName == _hurtAnimation) {
			_animationName = _idleAnimation;
		} else { 
			this.Terminate();
		}
	}

	private void StandUp() {
		_willStandUp = true;
		_idleTimer = 0f;
	}

	private void PawnDamaged(DamageDefine damageDefine) {
		if(_pawn.isInvulnerable){ return; }
		if (!this._isExecuting) {
			// Damage while on cooldown is not added, but a total already at the threshold can
			// still arm a knockdown; e.g. hits of 10, 15 and 10 against 30 arm it on the third.
			if(!_isOnCooldown) {
				this._damageReceived += damageDefine.damage;
			}
			if (this.CanBeKnockedDown() && this._damageReceived >= this._damageRequired) {
				this._startKnockdown = true;
			}
		} else {
			this._damageReceived += damageDefine.damage;
			if(this._damageReceived >= this._maxDamage) {
				this.StandUp();
			}
			// Critical damage during idle plays the hurt animation, which returns to idle when
			// complete.
			if(_animationName == _idleAnimation && damageDefine.IsDamageType(DamageType.CRITICAL) && _hurtAnimation != string.Empty && !_hurtAnimation.Equals(string.Empty)) {
				this._animationName = _hurtAnimation;
			}
		}
	}
}

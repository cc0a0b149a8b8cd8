/*
 * Runs a one-time intro: the pawn first plays an idle animation. It switches to the intro when
 * initiated with no idle set, or when damaged. Damage triggers it if it is not god-power damage,
 * or if the player object is within 20 units. Starting toggles two object lists. Ending after the
 * intro enables _enableWhenDone and sets _hasDoneIntro, so CanExecute never allows it again. While
 * running, the pawn can be made invulnerable and the Damaged handler is attached.
 */
using UnityEngine;

public class IntroBehaviour : BaseBehaviour {
	public string _idleAnimation;

	public GameObject[] _enableWhenStarting;
	public GameObject[] _enableWhenDone;
	public GameObject[] _disableWhenStarting;
	public Vector2 _endDirection = new Vector2(1, -1);
	public bool _applyEndDirectionAtStart = true;
	public bool _isInvulnerable = true;
	private Pawn _pawn;
	private string _introAnimation;
	private bool _hasDoneIntro;

	protected override void Awake() {
		base.Awake();
		_pawn = this._rigidbody.transform.GetComponentInChildren<Pawn>();
		// The inspector animation is kept as the intro; a non-empty _idleAnimation replaces it, so
		// the behaviour plays idle first.
		_introAnimation = _animationName;

		if (_idleAnimation != string.Empty) {
			_animationName = _idleAnimation;
		}
	}

	protected override void InitiateInternal() {
		base.InitiateInternal();
		if(_isInvulnerable) {
			_pawn.isInvulnerable = true;
		}
		_pawn.Damaged += new Pawn.EventHandler(PawnDamaged);
		this._direction = _endDirection;
		this._lastActiveDirection = _endDirection;
		// With no idle set, _animationName still equals the intro, so the intro starts at once.
		if (this._animationName == _introAnimation) {
			StartIntro();
		}
	}

	protected override void TerminateInternal() {
		base.TerminateInternal();
		if (_isInvulnerable) {
			_pawn.isInvulnerable = false;
		}
		// Removing with a new delegate works because C# delegate removal matches by target and
		// method.
		_pawn.Damaged -= new Pawn.EventHandler(PawnDamaged);
		// Only a run that reached the intro counts as done; ending while still idle lets the
		// behaviour run again.
		if (_animationName != _idleAnimation) {
			_hasDoneIntro = true;
			foreach (GameObject activateWhenDone in _enableWhenDone) {
				activateWhenDone.SetActive(true);
			}
		}
	}

	public override bool CanExecute() {
		return base.CanExecute() && !_hasDoneIntro;
	}

	private void StartIntro() {
		_animationName = _introAnimation;
		foreach (GameObject enableWhenStarting in _enableWhenStarting) {
			enableWhenStarting.SetActive(true);
		}
		foreach (GameObject disableWhenStarting in _disableWhenStarting) {
			disableWhenStarting.SetActive(false);
		}
	}

	private void PawnDamaged(DamageDefine damageDefine) {
		if (!damageDefine.IsDamageType(DamageType.GOD_POWER) || Vector2.Distance(JotunUtil.PlayerObject.transform.position, this.transform.position) < 20) {
			StartIntro();
		}
	}
}

/*
 * A jump attack in timed phases: the body rises from its start, hangs, then drops onto a landing
 * point and sits there playing the land animation. The landing point is chosen at the "JumpStart"
 * animation event, and the timer only runs after it. The shadow slides from start to landing over
 * half the airborne time. The bound collider is off during the jump and back on at termination,
 * and interruption is refused in the air.
 */
using UnityEngine;

public class JumpAttackBehaviour : AttackTargetBehaviour {
	public string _jumpStartAnimation;
	public string _jumpEndAnimation;
	public string _landAnimation;
	public float _jumpHeight;
	/// <summary>
	/// Seconds for the rise and again for the fall; airborne time is twice this plus _aboveTime,
	/// e.g. 0.5 and 0.3 give 1.3 s.
	/// </summary>
	public float _transitionTime;
	public float _aboveTime;
	public GameObject _shadow;
	public CircleCollider2D _boundCollider;
	public float _targetLeadDistance = 6;

	private float _timer;
	private Vector2 _startPosition;
	private Vector2 _usedPosition;
	private Vector2 _targetPosition;
	private bool _jumpStarted;
	
	protected override void InitiateInternal() {
		this._animationName = _jumpStartAnimation;
		this._startPosition = this._rigidbody.position;
		this._timer = 0f;
		this._jumpStarted = false;
		this._boundCollider.gameObject.SetActive(false);
		base.InitiateInternal();
		// A facing with positive y has y negated, so the jump starts facing down or sideways.
		if (this._direction.y > 0) {
			this._direction.y = -this._direction.y;
		}
		this._lastActiveDirection = this._direction;
	}

	protected override void ExecuteInternal() {
		if(_jumpStarted) {
			// Rise and hover share this branch: the lerp's t passes 1 after _transitionTime and
			// clamps, holding y at _jumpHeight, an absolute y, during _aboveTime.
			if(_timer < _transitionTime + _aboveTime) {
				_usedPosition.x = _startPosition.x;
				_usedPosition.y = Mathf.Lerp(_startPosition.y, _jumpHeight, _timer / _transitionTime);
				_rigidbody.position = _usedPosition;
			} else if (_timer < _transitionTime * 2 + _aboveTime) {
				if(_animationName != _jumpEndAnimation) {
					_animationName = _jumpEndAnimation;
				}
				// The body jumps across to the landing x, then falls with t to the power 1.5, slow
				// at first and faster near the ground.
				_usedPosition.x = _targetPosition.x;
				_usedPosition.y = Mathf.Lerp(_jumpHeight, _targetPosition.y, Mathf.Pow((_timer - _transitionTime - _aboveTime) / _transitionTime, 1.5f));
				_rigidbody.position = _usedPosition;
			} else {
				// The check makes the animation switch and shadow hiding happen once, on the first
				// landed frame.
				if (_animationName != _landAnimation) {
					_animationName = _landAnimation;
					_shadow.SetActive(false);
				}
				_rigidbody.position = _targetPosition;
			}
			// The shadow reaches the landing point at half the airborne time, e.g. 0.65 s of 1.3
			// s; SmoothStep clamps after that.
			_shadow.transform.position = Vector2.Lerp(_startPosition, _targetPosition, Mathf.SmoothStep(0f, 1f, _timer / ((_transitionTime * 2 + _aboveTime) * .5f)));

			_timer += Time.deltaTime;
		}
		base.ExecuteInternal();
	}

	public override bool CanBeInterrupted() {
		// In the air this refuses interruption; only before JumpStart or once landing has begun
		// may the base rules allow it.
		return base.CanBeInterrupted() && (!_jumpStarted || _animationName == _landAnimation);
	}

	protected override void TerminateInternal() {
		base.TerminateInternal();
		_shadow.SetActive(false);
		_boundCollider.gameObject.SetActive(true);
		ChangeDirectionToDown();
	}

	protected override void EventTriggered(string eventName, string eventArg) {
		base.EventTriggered(eventName, eventArg);
		// The guard computes the landing once per jump even if the event fires again.
		if (!_jumpStarted && eventName == "JumpStart") {
			_jumpStarted = true;
			CalculateTarget();
			_shadow.SetActive(true);
			// The shadow sprite is mirrored when the pawn faces right.
			_shadow.GetComponentInChildren<tk2dSprite>().FlipX = this._direction.x > 0;
			_shadow.transform.position = _startPosition;
		}
	}

	private void CalculateTarget() {
		GameObject closestTarget = this._targetObject.GetClosestTarget(this.transform, this._range);
		Rigidbody2D rb2d = closestTarget.GetComponent<Rigidbody2D>();
		if(rb2d != null) {
			// A moving target is led by _targetLeadDistance units along its velocity, whatever its
			// speed; a still body has zero normalized velocity, so its own position is used.
			_targetPosition = rb2d.position + rb2d.velocity.normalized * _targetLeadDistance;
		} else {
			_targetPosition = closestTarget.transform.position;
		}

		Vector2 offset = this._boundCollider.offset;
		// The offset is scaled to world units so the sweep starts where the collider would sit.
		offset.Scale(this._boundCollider.transform.lossyScale);
		// Using the larger scale axis keeps the swept box at least as wide as the collider under
		// uneven scaling.
		float radius = _boundCollider.radius * Mathf.Max(_boundCollider.transform.lossyScale.x, _boundCollider.transform.lossyScale.y);
		Vector2 leadOffset = this._targetPosition - (Vector2)closestTarget.transform.position;
		// Sweeps a square sized to the bound collider from the target toward the lead point on the
		// collider's layer; on a hit, the landing is pulled back to one radius off the surface
		// found by the linecast, or by the sweep when the linecast finds none.
		RaycastHit2D hitInfo = Physics2D.BoxCast((Vector2)closestTarget.transform.position + offset, new Vector2(radius * 2, radius * 2), 0f, leadOffset.normalized, leadOffset.magnitude, JotunUtil.GetLayerMaskFromLayer(this._boundCollider.gameObject.layer));
		if(hitInfo.collider != null) {
			RaycastHit2D lineInfo = Physics2D.Linecast(this._targetPosition, hitInfo.point, JotunUtil.GetLayerMaskFromLayer(this._boundCollider.gameObject.layer));
			// A linecast that finds no collider, as when it ends on the surface, keeps the sweep's hit.
			if(lineInfo.collider != null) {
				hitInfo = lineInfo;
			}
			this._targetPosition = hitInfo.point + hitInfo.normal * radius;
		}
	}
}

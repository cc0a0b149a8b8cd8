/*
 * An attack with a randomized cooldown that may turn freely until the "StartLookAt" event. The
 * event locks its facing on the closest target's position at that moment and stores that position
 * in the manager's behaviourTarget.
 */
using UnityEngine;

public class LookAtAttackTargetBehaviour : AttackTargetBehaviour {
	public float _addRandomCooldown;
	private float _initialCooldown;
	private bool _canTurn;

	protected override void Awake() {
		base.Awake();
		// Keeping the inspector cooldown makes each initiation add a new random
		// 0.._addRandomCooldown to the same base instead of compounding.
		_initialCooldown = this._cooldown;
	}

	protected override void InitiateInternal() {
		this._cooldown = _initialCooldown + Random.value * _addRandomCooldown;
		_canTurn = true;
		base.InitiateInternal();
	}

	protected override void EventTriggered(string eventName, string eventArg) {
		if(eventName == "StartLookAt") {
			GameObject closestTarget = this._targetObject.GetClosestTarget(transform, this._range);
			this._manager.behaviourTarget = closestTarget.transform.position;
			this._direction = (_manager.behaviourTarget - (Vector2)this._rigidbody.transform.position).normalized;
			this._lastActiveDirection = this._direction;
			this._canTurn = false;
		}
	}

	public override bool CanTurn() {
		return _canTurn;
	}

}

/*
 * An attack that switches a spawner on and off at the "SummonStart" and "SummonStop" animation
 * events. It can make the pawn invulnerable while running and face down at the end.
 */
using UnityEngine;

public class SummonBehaviour : AttackTargetBehaviour {
	public bool _makeInvulnerable;
	public GameObject _spawner;
	public bool _useDownAsFinalDirection = true;
	protected override void InitiateInternal() {
		if (_makeInvulnerable) {
			this._pawn.isInvulnerable = true;
		}		
		base.InitiateInternal();
	}

	protected override void TerminateInternal() {
		if (_makeInvulnerable) {
			_pawn.isInvulnerable = false;
		}
		if (_useDownAsFinalDirection) {
			ChangeDirectionToDown();
		}
		// Switching off here covers runs that end before "SummonStop" fires.
		_spawner.SetActive(false);
		base.TerminateInternal();
	}

	protected override void EventTriggered(string eventName, string eventArg) {
		if (eventName == "SummonStart") {
			this._spawner.SetActive(true);
		} else if (eventName == "SummonStop") {
			this._spawner.SetActive(false);
		}
	}
}

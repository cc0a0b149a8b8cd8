/*
 * Idles for _duration plus a random 0.._randomExtraDuration seconds; a delayed Terminate ends it
 * and is cancelled if it ends sooner.
 */
using UnityEngine;

public class PauseBehaviour : CooldownBehaviour {
	public float _duration;
	public float _randomExtraDuration;
		
	protected override void InitiateInternal() {
		Invoke("Terminate", _duration + (Random.value * _randomExtraDuration));
		base.InitiateInternal();
	}

	protected override void TerminateInternal() {
		CancelInvoke ("Terminate");
		base.TerminateInternal();
	}
}

/*
 * Keeps the set pawn invulnerable exactly while this component is enabled.
 */
using UnityEngine;

public class MakePawnInvulnerable : MonoBehaviour {
	public Pawn _pawn;
	
	private void OnEnable () {
		_pawn.isInvulnerable = true;
	}
	private void OnDisable () {
		_pawn.isInvulnerable = false;
	}
}

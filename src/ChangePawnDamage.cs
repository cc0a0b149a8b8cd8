/*
 * Sets the damage value of the pawn under this object's rigidbody root in Start and again on every
 * later enable.
 */
using UnityEngine;

public class ChangePawnDamage : MonoBehaviour {
	public float _damage;
	private Pawn _pawn;
	
	private void Start () {
		var rBody = GetComponentInParent <Rigidbody2D>().transform;
		_pawn = rBody.GetComponentInChildren <Pawn>();
		if(_pawn != null){
			_pawn.damage = _damage;
		}
	}
	
	private void OnEnable(){
		if(_pawn != null){
			_pawn.damage = _damage;
		}
	}
}

/*
 * On each stay step, damages the pawn under the other collider's rigidbody by the per-second rate
 * times deltaTime, with no owner or depth filter.
 */
using UnityEngine;

public class DotDamageOnTriggerStay : MonoBehaviour {
	
	public float _damagePerSecond;
	
	private void OnTriggerStay2D(Collider2D other) {
		
		var pawn = other.attachedRigidbody != null ? other.attachedRigidbody.GetComponentInChildren <Pawn>() : null;
		if(pawn != null){
			pawn.ApplyDamage(new DamageDefine(DamageType.STANDARD, _damagePerSecond * Time.deltaTime, Vector2.zero, null));
		}
	}
}

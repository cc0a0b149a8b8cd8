/*
 * Collide damage that fires only at or above a minimum speed, optionally ignoring trigger
 * colliders, and then kills its own pawn by zeroing its health; the damage itself can be switched
 * off.
 */
using UnityEngine;

public class ExplodeOnCollide : DamageOnCollide {
	public float _minimumSpeed;
	
	private float _lastSpeedSqr;
	public bool _applyDamage = true;
	public bool _ignoreTriggers = true;
	
	private void FixedUpdate () {
		if(_rbRoot){
			_lastSpeedSqr = _rbRoot.GetComponent <Rigidbody2D>().velocity.sqrMagnitude;
		}
	}
	
	protected override void InternalRelayedOnTriggerEnter2D (Collider2D other, Collider2D self){
		if(!other.isTrigger || !_ignoreTriggers){
			// Squared speeds avoid a root; a zero minimum accepts any speed.
			if(_minimumSpeed == 0 || _lastSpeedSqr >= _minimumSpeed * _minimumSpeed) {
				base.InternalRelayedOnTriggerEnter2D(other, self);
				_ownerPawn.health = 0;
			}
		}
	}
	protected override void DamagePawn (Pawn pawn, DamageType damageType, float damage, ModifyDamageWhenHit modifier) {
		if(_applyDamage){
			base.DamagePawn (pawn, damageType, damage, modifier);
		}
	}
}

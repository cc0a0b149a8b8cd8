/*
 * Continuous variant of collide damage: on each trigger stay step it deals the owner's damage
 * times deltaTime to a valid other pawn, with no per-target log, so damage builds up for as long
 * as contact lasts. The owner is found in Start, so stays before Start do nothing.
 */
using UnityEngine;

public class DotOnCollide : BaseOnCollide {
	protected Pawn _ownerPawn;
	
	protected virtual void Start () {
		Transform rbRoot = GetComponentInParent <Rigidbody2D>().transform;
		_ownerPawn = rbRoot.GetComponentInChildren <Pawn>();
	}
	
	protected override void InternalRelayedOnTriggerStay2D (Collider2D other, Collider2D self){
		var otherRbRoot = other.gameObject.transform.GetComponentInParent <Rigidbody2D>();
		if(otherRbRoot){
			var pawn = otherRbRoot.GetComponentInChildren <Pawn>();
			// Same target filter as DamageOnCollide: not the owner, not the owner's owner, and
			// trigger colliders only when the target allows them.
			if(pawn != null && _ownerPawn != null && pawn != _ownerPawn && pawn != _ownerPawn.pawnOwner && 
				(!other.isTrigger || pawn._triggersCanBeDamaged)){
				
				DamageType type = DamageType.STANDARD;
				float damage = _ownerPawn.damage * Time.deltaTime;
				
				// The modifier sits on the hit collider's parent; a collider on a root has none.
				var modifier = other.transform.parent != null ? other.transform.parent.GetComponent <ModifyDamageWhenHit>() : null;
				
				DamagePawn(pawn, type, damage, modifier);
			}
		}
	}
	
	protected virtual void DamagePawn(Pawn pawn, DamageType damageType, float damage, ModifyDamageWhenHit modifier) {
		if(modifier != null) {
			damage *= modifier._damageModifier;
			damageType |= modifier._damageType;
		}
		pawn.ApplyDamage(CreateDamageDefine(damageType, damage));
	}
	protected virtual DamageDefine CreateDamageDefine(DamageType damageType, float damage){
		return new DamageDefine(damageType, damage, Vector2.zero, _ownerPawn);
	}
}

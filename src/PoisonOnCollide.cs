/*
 * Replaces collide damage with a zero-damage POISON effect lasting the configured duration.
 */
using UnityEngine;

public class PoisonOnCollide : DamageOnCollide {
	public float _poisonDuration = 30f;
	
	protected override DamageDefine CreateDamageDefine (DamageType damageType, float damage){
		return new DamageDefine(damageType | DamageType.POISON, 0, Vector2.zero, _poisonDuration, _ownerPawn);
	}
}

/*
 * Replaces collide damage with a zero-damage BLIND effect lasting the configured duration.
 */
using UnityEngine;

public class BlindOnCollide : DamageOnCollide {
	public float _blindDuration = 2.5F;
	
	protected override DamageDefine CreateDamageDefine (DamageType damageType, float damage){
		return new DamageDefine(damageType | DamageType.BLIND, 0, Vector2.zero, _blindDuration, _ownerPawn);
	}
}

/*
 * Replaces collide damage with a zero-damage FREEZE effect lasting the configured duration.
 */
using UnityEngine;

public class FreezeOnCollide : DamageOnCollide {
	public float _freezeDuration = 7f;
	
	protected override DamageDefine CreateDamageDefine (DamageType damageType, float damage){
		return new DamageDefine(damageType | DamageType.FREEZE, 0F, Vector2.zero, _freezeDuration, _ownerPawn);
	}
}

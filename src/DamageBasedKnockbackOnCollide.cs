/*
 * Knockback whose speed and time scale with the hit's damage divided by a base damage.
 */
using UnityEngine;

public class DamageBasedKnockbackOnCollide : KnockbackOnCollide {
	public float _baseDamage;
	
	private float[] _modifiedKnockbackInfo = new float[2];
	
	protected override DamageDefine CreateDamageDefine (DamageType damageType, float damage){
		// With base 10 and damage 20, speed 5 becomes 10 and time 1 becomes 2.
		_modifiedKnockbackInfo[0] = (_knockbackInfo[0] * damage) / _baseDamage;
		_modifiedKnockbackInfo[1] = (_knockbackInfo[1] * damage) / _baseDamage;
		return new DamageDefine(damageType | DamageType.KNOCKBACK, 0, _ownerPawn.transform.position, _modifiedKnockbackInfo, _ownerPawn);
	}
	
}

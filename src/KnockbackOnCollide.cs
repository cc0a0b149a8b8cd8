/*
 * Replaces collide damage with zero-damage knockback from the owner's position, using speed and
 * time copied into a shared array before base initialization.
 */
using UnityEngine;

public class KnockbackOnCollide : DamageOnCollide {
	public float _knockbackSpeed = 10;
	public float _knockbackTime = 1;
	
	protected float[] _knockbackInfo = new float[2];
	
	protected override void Initialize () {
		_knockbackInfo[0] = _knockbackSpeed;
		_knockbackInfo[1] = _knockbackTime;
		base.Initialize ();
	}
	
	protected override DamageDefine CreateDamageDefine (DamageType damageType, float damage){
		return new DamageDefine(damageType | DamageType.KNOCKBACK, 0, _ownerPawn.transform.position, _knockbackInfo, _ownerPawn);
	}
}

/*
 * Read from a hit collider's parent to multiply damage and add type flags.
 */
using UnityEngine;

public class ModifyDamageWhenHit : MonoBehaviour {
	
	public float _damageModifier = 5.0f;
	public DamageType _damageType = DamageType.CRITICAL;
}

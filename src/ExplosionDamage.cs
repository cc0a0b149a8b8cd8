/*
 * Deals one knockback hit to any pawn whose collider enters this trigger, using the explosion's
 * position as the source.
 */
using UnityEngine;

public class ExplosionDamage : MonoBehaviour
{
	public float _damage;
	public float _knockbackSpeed;
	public float _knockbackTime;
	private float[] _knockbackInfo = new float[2];
	
	private void InitializeKnockback()
	{
		_knockbackInfo[0] = _knockbackSpeed;
		_knockbackInfo[1] = _knockbackTime;
	}
	
	private void OnTriggerEnter2D(Collider2D coll)
	{
		// Refilled on each hit, so edits to speed or time apply to the next one.
		InitializeKnockback();

		Pawn pawn = coll.attachedRigidbody != null ? coll.attachedRigidbody.GetComponentInChildren<Pawn>() : null;
		if(pawn != null)
		{
			pawn.ApplyDamage(new DamageDefine(DamageType.KNOCKBACK, _damage, transform.position, _knockbackInfo, null));
		}
	}
}

/*
 * Any pawn whose body collides with this cloud is knocked back and blinded, both from the first
 * contact point.
 */
using UnityEngine;

public class LightningCloud : MonoBehaviour
{
	public float _damage;
	public float _knockbackSpeed;
	public float _knockbackTime;
	public float _blindDuration;
	private float[] _knockbackInfo = new float[2];

	private void Start()
	{
		// Filled in Start, so knockback settings changed later are not picked up.
		_knockbackInfo[0] = _knockbackSpeed;
		_knockbackInfo[1] = _knockbackTime;
	}

	private void OnCollisionEnter2D(Collision2D coll)
	{
		Pawn pawn = coll.rigidbody != null ? coll.rigidbody.GetComponentInChildren<Pawn>() : null;
		if (pawn != null)
		{
			pawn.ApplyDamage(new DamageDefine(DamageType.KNOCKBACK, _damage, coll.contacts[0].point, _knockbackInfo, null));
			pawn.ApplyDamage(new DamageDefine(DamageType.BLIND, 0.0f, coll.contacts[0].point, _blindDuration, null));
		}
	}
}

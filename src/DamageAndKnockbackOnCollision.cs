/*
 * On a physical collision, applies knockback-typed damage with no owner to the pawn under the
 * other rigidbody, at the first contact point.
 */
using UnityEngine;

public class DamageAndKnockbackOnCollision : MonoBehaviour {
	public float _damage;
	public float _knockbackSpeed;
	public float _knockbackTime;
	
	/// <summary>
	/// Speed then time, filled in Start and shared by every hit.
	/// </summary>
	private float[] _knockbackInfo = new float[2];
	
	protected virtual void Start () {
		_knockbackInfo[0] = _knockbackSpeed;
		_knockbackInfo[1] = _knockbackTime;
	}
	
	private void OnCollisionEnter2D(Collision2D coll) {
   		Pawn pawn = coll.rigidbody != null ? coll.rigidbody.GetComponentInChildren <Pawn>() : null;
		if(pawn != null){
			pawn.ApplyDamage (new DamageDefine(DamageType.KNOCKBACK, _damage, coll.contacts[0].point, _knockbackInfo, null));
		}
	}
}

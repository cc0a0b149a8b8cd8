/*
 * While enabled, damages a set pawn after a first delay and then every interval, and optionally
 * also at once on enable. With a manager set, the damage origin lies along the manager's last
 * active direction from the pawn; otherwise it is this transform's position.
 */
using UnityEngine;

public class DamagePawnOverTime : MonoBehaviour {
	public Pawn _pawn;
	public BehaviourManager _manager;
	public DamageType _damageType;
	public float _damage;
	public float _damageInterval;
	public float _firstDamageTime;
	public bool _damageOnEnable;
	
	private void Reset () {
		var rBody = GetComponentInParent <Rigidbody2D>();
		if(rBody != null){
			_pawn = rBody.transform.GetComponentInChildren <Pawn>();
		}
	}
	
	private void OnEnable() {
		Invoke ("DamagePawn", _firstDamageTime);
		InvokeRepeating("DamagePawn", _damageInterval + _firstDamageTime, _damageInterval);
		if(_damageOnEnable){
			DamagePawn();
		}
	}
	
	private void OnDisable() {
		CancelInvoke();
	}
	
	private void DamagePawn(){
		
		_pawn.ApplyDamage(new DamageDefine(_damageType, _damage, _manager != null ? (Vector2)_pawn.transform.position + _manager.lastActiveDirection : (Vector2)transform.position, null));
	}
}

/*
 * Shows a target object when the pawn under this object's rigidbody root takes damage of a chosen
 * type, and can hide it again after a duration carried by that damage. Enabling subscribes to the
 * pawn's Damaged event, and disabling unsubscribes and drops any pending hide.
 */
using UnityEngine;

public class ActivateOnDamage : MonoBehaviour {
	public GameObject _objectToActivate;
	public GameObject _cureStopEffect;
	public bool _turnOffWhenExpired = true;
	public DamageType _damageType;
	
	private Pawn _pawn;
	
	private void OnEnable(){
		
		var rBody = GetComponentInParent <Rigidbody2D>();
		if(rBody != null){
			_pawn = rBody.transform.GetComponentInChildren <Pawn>();
		}
		
		if(_pawn != null){
			_pawn.Damaged += PawnDamaged;
		}
	}
	private void OnDisable(){
		if(_pawn != null){
			_pawn.Damaged -= PawnDamaged;
		}
		CancelInvoke();
	}
	
	private void PawnDamaged(DamageDefine define){
		if(define.IsDamageType(_damageType)){
			// A repeat hit while the hide timer runs restarts that timer rather than showing the
			// object again.
			if(IsInvoking()){
				CancelInvoke();
			}else{
				_objectToActivate.SetActive(true);
			}
			
			if(_turnOffWhenExpired){
				// The duration, in seconds, is the first entry of the damage's typeValues.
				Invoke("LifetimeExpired", define.typeValues[0]);
			}
		}
	}
	
	private void LifetimeExpired (){
		_objectToActivate.SetActive(false);
	}
	
	public void StopEffect(bool playEffect= false){
		CancelInvoke();
		if(_objectToActivate.activeSelf && playEffect && _cureStopEffect != null){
			_cureStopEffect.SetActive(playEffect);
		}
		_objectToActivate.SetActive(false);
	}
}

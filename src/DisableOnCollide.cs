/*
 * Hides a target object on each allowed trigger entry and, when a positive delay is set, shows it
 * again after that delay.
 */
using UnityEngine;

public class DisableOnCollide : BaseOnCollide {
	public GameObject _objectToDisable;
	public float _reenableTime;
	
	protected override void InternalRelayedOnTriggerEnter2D (Collider2D other, Collider2D self){
		_objectToDisable.SetActive(false);
		
		if(_reenableTime > 0){
			Invoke ("ReenableObject", _reenableTime);
		}
	}
	
	private void ReenableObject () {
		_objectToDisable.SetActive(true);
	}
}

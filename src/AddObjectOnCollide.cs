/*
 * On each allowed trigger entry, shows one prefab instance under this object's parent and restarts
 * its optional lifetime, after which it is destroyed or, with reuse, hidden.
 */
using UnityEngine;

public class AddObjectOnCollide : BaseOnCollide {
	public GameObject _objectPrefab;
	public float _lifeTime;
	public bool _reuseObject;
	
	private GameObject _spawnedObject;
	
	protected override void InternalRelayedOnTriggerEnter2D (Collider2D other, Collider2D self){
		CancelInvoke();
		// Unity's null check also catches an instance destroyed by SelfDestroy, so a fresh one is
		// spawned.
		if(_spawnedObject == null){
			_spawnedObject = (GameObject)Instantiate(_objectPrefab);
			_spawnedObject.transform.parent = transform.parent;
		}
		else {
			_spawnedObject.SetActive(false);
		}
		if(_lifeTime > 0){
			Invoke("SelfDestroy", _lifeTime);
		}
		_spawnedObject.SetActive(true);
	}
	
	private void OnDestroy(){
		CancelInvoke();
	}
	
	private void SelfDestroy(){
		if(!_reuseObject){
			Destroy(_spawnedObject);
		}
		else {
			_spawnedObject.SetActive(false);
		}
	}
}

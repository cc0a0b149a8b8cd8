/*
 * Base for trigger reactions that can be fed by Unity's own trigger messages on this object or by
 * another component calling the public Relayed methods with both colliders. Each relay first
 * applies the depth filter and then calls the matching virtual hook, which subclasses override;
 * the hooks here do nothing.
 */
using UnityEngine;

public class BaseOnCollide : MonoBehaviour {
	/// <summary>
	/// When true, the depth filter is skipped and every contact is passed on.
	/// </summary>
	[HideInInspector]
	public bool _ignoreHeightDifference;
	
	public void RelayedOnTriggerEnter2D(Collider2D other, Collider2D self){
		if(CheckIfCollisionAllowed(self, other)){
			InternalRelayedOnTriggerEnter2D(other, self);
		}
	}
	public void RelayedOnTriggerStay2D(Collider2D other, Collider2D self){
		if(CheckIfCollisionAllowed(self, other)){
			InternalRelayedOnTriggerStay2D(other, self);
		}
	}
	public void RelayedOnTriggerExit2D(Collider2D other, Collider2D self){
		if(CheckIfCollisionAllowed(self, other)){
			InternalRelayedOnTriggerExit2D(other, self);
		}
	}
	
	protected virtual void InternalRelayedOnTriggerEnter2D(Collider2D other, Collider2D self){
		
		
	}
	protected virtual void InternalRelayedOnTriggerStay2D(Collider2D other, Collider2D self){
		
		
	}
	protected virtual void InternalRelayedOnTriggerExit2D(Collider2D other, Collider2D self){
		
		
	}
	/// <summary>
	/// Direct messages use this object's own collider as the self side.
	/// </summary>
	private void OnTriggerEnter2D(Collider2D other) {
		RelayedOnTriggerEnter2D(other, GetComponent<Collider2D>());
	}
	private void OnTriggerStay2D(Collider2D other) {
		RelayedOnTriggerStay2D(other, GetComponent<Collider2D>());
	}
	
	private void OnTriggerExit2D(Collider2D other) {
		RelayedOnTriggerExit2D(other, GetComponent<Collider2D>());
	}
	
	/// <summary>
	/// Filtering applies only when a current level exists and blocks such collisions; colliders
	/// count as apart when the z of their rigidbody, or else their own transform, differs, unless
	/// either touches the height transition zone layer.
	/// </summary>
	private bool CheckIfCollisionAllowed(Collider2D self, Collider2D other){
		if(_ignoreHeightDifference || JotunUtil.CurrentLevel == null || !JotunUtil.CurrentLevel._blockDifferentZCollisions) {return true;}
		
		float z1 = (self.attachedRigidbody == null)? self.transform.position.z : self.attachedRigidbody.transform.position.z;
		float z2 = (other.attachedRigidbody == null)? other.transform.position.z : other.attachedRigidbody.transform.position.z;
		if(z1.Equals(z2)){
			return true;
		}
		// Height transition zone contacts let colliders at different depths still interact.
		int jumpPlatformMask = (1<<(int)LayerType.HEIGHT_TRANSITION_ZONE);
		bool selfCheck = (self.attachedRigidbody == null)? self.IsTouchingLayers(jumpPlatformMask) : self.attachedRigidbody.IsTouchingLayers(jumpPlatformMask);
		bool otherCheck = (other.attachedRigidbody == null)? other.IsTouchingLayers(jumpPlatformMask) : other.attachedRigidbody.IsTouchingLayers(jumpPlatformMask);
		return selfCheck || otherCheck;
	}
}

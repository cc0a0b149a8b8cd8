/*
 * Each frame sets the camera speed modifier from the closest target's speed, mapped linearly from
 * the velocity range onto the modifier range and clamped at both ends.
 */
using UnityEngine;

public class VelocityModifiedCameraBounds : CameraBounds{
	public ObjectTarget _followObject;
	public float _minVelocity;
	public float _maxVelocity = 10;
	public float _minSpeedModifier = 0.5F;
	public float _maxSpeedModifier = 2;
	
	void Update(){
		var followRigidBody = _followObject.GetClosestTarget(this.transform, float.MaxValue).GetComponent<Rigidbody2D>();
		
		_cameraSpeedModifier = Mathf.Lerp(_minSpeedModifier, _maxSpeedModifier, (followRigidBody.velocity.magnitude - _minVelocity) / (_maxVelocity - _minVelocity));
	}
}

/*
 * Each physics step places this object along the rigidbody's movement direction at _leadDistance,
 * mirrored by the signs of its scale. It stays where it is while the rigidbody is stationary.
 */
using UnityEngine;

public class SetLocalPositionBaseOnVelocity : MonoBehaviour 
{
	public Rigidbody2D _rigidBody;
	public float _leadDistance = -0.85f;
	
	void FixedUpdate()
	{
		if (_rigidBody.velocity.sqrMagnitude > 0)
		{
			Vector2 localOffset = _rigidBody.velocity.normalized * _leadDistance;
			transform.localPosition = new Vector3(localOffset.x * Mathf.Sign(_rigidBody.transform.localScale.x), localOffset.y * Mathf.Sign(_rigidBody.transform.localScale.y), transform.localPosition.z); 
		}
	}
}

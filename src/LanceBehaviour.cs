/*
 * Each execute step steers a moving rigidbody toward the nearest collider that can be hit on any
 * jotun, keeping the speed it had at initiation. The turn is limited to a cone of _maxAngle
 * degrees around the rotation captured at initiation. The turn rate grows with time since
 * initiation. InitiateInternal must run before execution, because it captures the speed, rotation
 * and timer that steering relies on.
 */
using UnityEngine;

public class LanceBehaviour : BaseBehaviour
{
	public float _autoAimRate = 40f;

	public float _maxAngle = 40f;

	/// <summary>
	/// Degrees per second added to the turn rate for each second since initiation; with
	/// _autoAimRate 40 and 20 here, the rate is 80 degrees per second after 2 s.
	/// </summary>
	public float _autoAimIncreasePerSec;

	private GameObject[] _jotuns;

	private float _initialSpeed;

	private Quaternion _initialRotation;

	private float _aimTimer;

	protected override void InitiateInternal()
	{
		base.InitiateInternal();
		// Only the magnitude is kept, so later steering changes direction and never speed.
		_initialSpeed = _rigidbody.velocity.magnitude;
		_initialRotation = _rigidbody.transform.rotation;
		_aimTimer = 0f;
	}

	protected override void ExecuteInternal()
	{
		_jotuns = JotunUtil.JotunObjects;
		if (_jotuns.Length > 0)
		{
			float closestSqrDistance = float.MaxValue;
			Vector2 aimDirection = Vector2.zero;
			foreach (GameObject jotun in _jotuns)
			{
				if (jotun != null)
				{
					foreach (Collider2D collider2D in jotun.GetComponentsInChildren<Collider2D>())
					{
						// Colliders on layers that ignore COLLIDE_JOTUN_ONLY are skipped, so only parts
						// the projectile can hit are aimed at.
						if (!Physics2D.GetIgnoreLayerCollision(collider2D.gameObject.layer, (int)LayerType.COLLIDE_JOTUN_ONLY))
						{
							// Squared distances are enough here, since they are only compared with
							// each other.
							float sqrDistance = (collider2D.transform.position - _rigidbody.transform.position).sqrMagnitude;
							if (sqrDistance < closestSqrDistance)
							{
								aimDirection = (collider2D.transform.position - _rigidbody.transform.position).normalized;
								closestSqrDistance = sqrDistance;
							}
						}
					}
				}
			}
			// closestSqrDistance stays at float.MaxValue when every jotun was null or had no eligible
			// collider, so no steering happens then.
			if (closestSqrDistance < float.MaxValue && _rigidbody.velocity.normalized != aimDirection)
			{
				// The body's forward axis is treated as up, so this rotation turns up onto the aim
				// direction.
				Quaternion targetRotation = Quaternion.FromToRotation(Vector3.up, aimDirection);
				// Clamps the wanted heading to at most _maxAngle degrees away from the launch
				// rotation, not from the current one.
				targetRotation = Quaternion.RotateTowards(_initialRotation, targetRotation, _maxAngle);
				Quaternion rotation = Quaternion.RotateTowards(_rigidbody.transform.rotation, targetRotation, (_autoAimRate + _autoAimIncreasePerSec * _aimTimer) * Time.deltaTime);
				_rigidbody.transform.rotation = rotation;
				// Velocity is rebuilt from the new rotation's up axis times the captured speed, so
				// speed stays constant while turning.
				_manager.physicsManager.ChangeVelocityInternal(rotation * Vector3.up * _initialSpeed);
			}
		}
		// The timer advances even on frames with no target, so the turn rate keeps growing while
		// nothing is in range.
		_aimTimer += Time.deltaTime;
	}
}

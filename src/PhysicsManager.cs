using UnityEngine;

/// <summary>
/// Drives the velocity of the character's Rigidbody2D, which it sits on. Each physics step the body
/// moves at the velocity its behaviours asked for since the last step, times the speed modifiers,
/// plus any impulse still coasting. A body that nothing drives keeps the velocity others gave it.
/// </summary>
public class PhysicsManager : MonoBehaviour
{
	private Rigidbody2D _rigidbody;

	private Vector2 _velocity;

	private Vector2 _impulse;

	private bool _isDriven;

	private bool _wasDriven;

	/// <summary>
	/// The product of the enabled PhysicsModifiers on the character.
	/// </summary>
	public float totalSpeedModifier
	{
		get
		{
			float total = 1f;
			foreach (PhysicsModifier modifier in GetComponentsInChildren<PhysicsModifier>())
			{
				if (modifier.enabled)
				{
					total *= modifier._speedModifier;
				}
			}
			return total;
		}
	}

	private void Awake()
	{
		_rigidbody = GetComponent<Rigidbody2D>();
	}

	private void FixedUpdate()
	{
		// A velocity holds for one step, so the body stops when its behaviours stop asking for one.
		if (_isDriven || _wasDriven || _impulse != Vector2.zero)
		{
			_rigidbody.velocity = _velocity * totalSpeedModifier + _impulse;
		}
		_wasDriven = _isDriven;
		_isDriven = false;
		_velocity = Vector2.zero;
	}

	/// <summary>
	/// Sets the velocity the character drives itself with; it also ends a coasting impulse.
	/// </summary>
	public void ChangeVelocityInternal(Vector2 velocity)
	{
		_velocity = velocity;
		_impulse = Vector2.zero;
		_isDriven = true;
	}

	/// <summary>
	/// A push that keeps the body coasting until the next ChangeVelocityInternal.
	/// </summary>
	public void ApplyInternalImpulse(Vector2 impulse)
	{
		_impulse += impulse;
	}
}

using UnityEngine;

/// <summary>
/// Deals damage based on speed of the parent root.
/// Add this to a projectile object that should only deal damage
/// while it travels fast enough. Set the required speed then the projectile will never deal damage
/// if it was slower than this required speed
/// </summary>
public class SpeedBasedDamageOnCollide : DamageOnCollide
{
	public float _requiredSpeed;
	float _lastSpeed;

	private void FixedUpdate()
	{
		if(_rbRoot)
		{
			// The speed is sampled in the physics step, so a trigger checks the last sampled speed
			// rather than the speed at the moment of contact.
			_lastSpeed = _rbRoot.GetComponent<Rigidbody2D>().velocity.magnitude;
		}
	}

	protected override void InternalRelayedOnTriggerEnter2D(Collider2D other, Collider2D self)
	{
		// Inclusive check: a speed exactly equal to _requiredSpeed still deals damage.
		if (_lastSpeed >= _requiredSpeed)
		{
			base.InternalRelayedOnTriggerEnter2D(other, self);
		}
	}
}

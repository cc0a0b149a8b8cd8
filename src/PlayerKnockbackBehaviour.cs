using UnityEngine;

public class PlayerKnockbackBehaviour : KnockbackBehaviour
{
	public Collider2D _playerCollider;

	protected override void InitiateInternal()
	{
		base.InitiateInternal();
		// The player's collider sits on layer 19 during knockback and goes back to layer 10 after.
		_playerCollider.gameObject.layer = 19;
	}

	protected override void TerminateInternal()
	{
		base.TerminateInternal();
		_playerCollider.gameObject.layer = 10;
	}
}

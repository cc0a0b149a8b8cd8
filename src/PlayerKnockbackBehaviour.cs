using UnityEngine;

public class PlayerKnockbackBehaviour : KnockbackBehaviour
{
	public Collider2D _playerCollider;

	protected override void InitiateInternal()
	{
		base.InitiateInternal();
		// The player's collider sits on THORA_KNOCKEDBACK during knockback and goes back to THORA after.
		_playerCollider.gameObject.layer = (int)LayerType.THORA_KNOCKEDBACK;
	}

	protected override void TerminateInternal()
	{
		base.TerminateInternal();
		_playerCollider.gameObject.layer = (int)LayerType.THORA;
	}
}

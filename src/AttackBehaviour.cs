using UnityEngine;

/// <summary>
/// An attack: a cooldown behaviour that knows its character's Pawn and ends with its clip.
/// </summary>
public class AttackBehaviour : CooldownBehaviour
{
	protected Pawn _pawn;

	protected override void Awake()
	{
		base.Awake();
		_pawn = _rigidbody.GetComponentInChildren<Pawn>();
	}
}

/// <summary>
/// An attack behaviour that always reports it cannot be interrupted.
/// </summary>
public class UninterruptableAttackBehaviour : AttackBehaviour
{
	public override bool CanBeInterrupted()
	{
		return false;
	}
}

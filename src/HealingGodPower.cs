/// <summary>
/// A god power that, after the base step, adds _healValue to the player's health and stops each
/// listed damage effect.
/// </summary>
public class HealingGodPower : BaseGodPower 
{
	public float _healValue;
	public ActivateOnDamage[] _modifiersToCure;

	private void Reset()
	{
		_type = GodPowerType.HEALING;
	}

	public override void ActivatePower()
	{
		base.ActivatePower();

		JotunUtil.PlayerPawn.health += _healValue;
		foreach (var modifier in _modifiersToCure)
		{
			modifier.StopEffect(false);
		}
	}
}

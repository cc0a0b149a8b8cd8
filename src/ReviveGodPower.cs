/*
 * Marks the revive god power; its activation only runs the base step.
 */
using UnityEngine;

public class ReviveGodPower : BaseGodPower 
{
	private void Reset()
	{
        _type = GodPowerType.REVIVE;
	}

	public override void ActivatePower()
	{
		base.ActivatePower();
	}
}

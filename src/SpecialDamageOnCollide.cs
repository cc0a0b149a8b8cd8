using UnityEngine;

/// <summary>
/// DamageOnCollide is getting more complex with the lists of special damage and 
/// bonus casts depending on layers
/// this is a more general container for certain types of enemy projectiles
/// like fire projectiles and poison projectiles
/// </summary>
public class SpecialDamageOnCollide : DamageOnCollide
{
	public DamageType _damageType;
	public float _bonusDamage;
	public bool _heightIndependent;
	public float _pawnDamageMultiplier=1f;

	protected override void OnEnable()
	{
		base.OnEnable();
		if (_heightIndependent)
		{
			// Only turns height checking off; leaving _heightIndependent false keeps the setting
			// the base class chose.
			_ignoreHeightDifference = true;
		}
	}

	protected override void DamagePawn(Pawn pawn, DamageType damageType, float damage, ModifyDamageWhenHit modifier)
	{
		// The configured type is OR-ed onto the incoming flags. Example: damage 10, multiplier 1.5
		// and bonus 2 deal 10*1.5+2 = 17.
		base.DamagePawn(pawn, damageType|_damageType, damage*_pawnDamageMultiplier+_bonusDamage, modifier);
	}
}

/*
 * Bundles one hit: its damage type flags, amount, origin, pawn and extra per-type values; the two
 * scalar constructors wrap their value, or zero, in a one-element array.
 */
using UnityEngine;

public struct DamageDefine
{
	public DamageType type;
	public float damage;
	public float[] typeValues;
	public Vector2 origin;
	public Pawn pawn;


	public DamageDefine(DamageType aType, float aDamage, Vector2 aOrigin, Pawn aPawn)
	{
		type= aType;
		damage= aDamage;
		origin= aOrigin;
		typeValues= new float[] {0};
		pawn = aPawn;
	}

	public DamageDefine(DamageType aType, float aDamage, Vector2 aOrigin, float[] aTypeValues, Pawn aPawn)
	{
		type = aType;
		damage = aDamage;
		origin = aOrigin;
		typeValues = aTypeValues;
		pawn = aPawn;
	}

	public DamageDefine(DamageType aType, float aDamage, Vector2 aOrigin, float aTypeValue, Pawn aPawn)
	{
		type = aType;
		damage = aDamage;
		origin = aOrigin;
		typeValues = new float[] { aTypeValue };
		pawn = aPawn;
	}

	public bool IsDamageType(DamageType aType)
	{
		// True only when every bit of aType is also set in type, so a combined aType needs all of
		// its flags.
		return (type&aType)==aType;
	}
}

/*
 * Checks Pawn damage handling: health, the Damaged and HealthChanged events, clamping,
 * invulnerability and damage modifiers. Each pawn is made as a child of a body with a Rigidbody2D.
 */
using UnityEngine;
using Xunit;

public class PawnTests : GameTest
{
	[Fact]
	public void ApplyDamageLowersHealthAndRaisesEvents()
	{
		GameObject body = Make("Body", null, typeof(Rigidbody2D));
		Pawn pawn = Make("Pawn", body.transform, typeof(Pawn)).GetComponent<Pawn>();
		int damaged = 0;
		float change = 0, newHealth = 0;
		pawn.Damaged += d => damaged++;
		pawn.HealthChanged += (c, h) => { change = c; newHealth = h; };
		// A 10-point hit from 100 health gives a change of -10 and a new health of 90.
		pawn.ApplyDamage(new DamageDefine(DamageType.STANDARD, 10f, Vector2.zero, null));
		Assert.Equal(90f, pawn.health);
		Assert.Equal(1, damaged);
		Assert.Equal((-10f, 90f), (change, newHealth));
	}

	[Fact]
	public void HealthClampsInvulnerableHitsReportAndModifiersUndo()
	{
		Pawn pawn = Make("Pawn", Make("Body", null, typeof(Rigidbody2D)).transform, typeof(Pawn)).GetComponent<Pawn>();
		int damaged = 0;
		pawn.Damaged += d => damaged++;
		// Health is clamped at 100, so adding 50 at full health stays 100.
		pawn.health += 50;
		Assert.Equal(100f, pawn.health);
		pawn.ApplyDamage(new DamageDefine(DamageType.STANDARD, 250f, Vector2.zero, null));
		Assert.Equal(0f, pawn.health);
		pawn.health = 50;
		pawn.isInvulnerable = true;
		pawn.ApplyDamage(new DamageDefine(DamageType.STANDARD, 10f, Vector2.zero, null));
		// The invulnerable hit leaves health at 50 but still raises Damaged, making two events.
		Assert.Equal((50f, 2), (pawn.health, damaged));
		pawn.AddDamageModifier(2);
		pawn.AddDamageModifier(1.5f);
		// Modifiers multiply a base of 10: 10 × 2 × 1.5 = 30, and removing each by value brings it
		// back to 10.
		Assert.Equal(30f, pawn.damage);
		pawn.RemoveDamageModifier(2);
		pawn.RemoveDamageModifier(1.5f);
		Assert.Equal(10f, pawn.damage);
	}
}

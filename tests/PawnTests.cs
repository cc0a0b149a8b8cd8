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
		pawn.ApplyDamage(new DamageDefine(DamageType.STANDARD, 10f, Vector2.zero, null));
		Assert.Equal(90f, pawn.health);
		Assert.Equal(1, damaged);
		Assert.Equal((-10f, 90f), (change, newHealth));
	}
}

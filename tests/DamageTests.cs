/*
 * Damage-pipeline tests. Bodies are built directly as a Rigidbody2D root with a Pawn child, and
 * hit volumes, zones and feedback components are added as box colliders around them; objects
 * placed at the same x touch once Engine.Step or Run advances physics. Asserts check Pawn health,
 * the DamageDefine each Damaged event carries (type, damage, typeValues, origin and source pawn),
 * and the objects or sounds that react. Bounce makes a body leave contact and return, which lets
 * per-contact rules be tested.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class DamageTests : GameTest
{
	// A body as scenes hold it: a Rigidbody2D root at (x, 0, z) with a Pawn child.
	static Pawn Body(float x, float z = 0)
	{
		GameObject root = Make("Body", null, typeof(Rigidbody2D));
		root.transform.position = new Vector3(x, 0, z);
		return Make("Pawn", root.transform, typeof(Pawn)).GetComponent<Pawn>();
	}

	// A 1x1 box collider child of the body's root, with the given components.
	static GameObject Part(Pawn body, bool trigger, params Type[] components)
	{
		GameObject part = Make("Part", body.transform.parent, typeof(BoxCollider2D));
		// Trigger parts act as hit volumes, and solid parts are what volumes hit.
		part.GetComponent<Collider2D>().isTrigger = trigger;
		foreach (Type t in components) part.AddComponent(t);
		return part;
	}

	// A body with a solid collider whose hits go into the list.
	static Pawn Victim(float x, List<DamageDefine> hits = null, float z = 0)
	{
		Pawn pawn = Body(x, z);
		Part(pawn, false);
		if (hits != null) pawn.Damaged += hits.Add;
		return pawn;
	}

	static T Volume<T>(Pawn owner) where T : Component => Part(owner, true, typeof(T)).GetComponent<T>();

	// The body leaves every contact for a frame and comes back.
	static void Bounce(Pawn pawn)
	{
		// 500 units is far beyond any contact here, so one step out there ends every contact and
		// the step back starts them again.
		pawn.transform.parent.position += Vector3.right * 500;
		Engine.Step();
		pawn.transform.parent.position -= Vector3.right * 500;
		Engine.Step();
	}

	// A scene object at x with a 1x1 box collider and the component.
	static T Zone<T>(float x, bool trigger) where T : Component
	{
		GameObject zone = Make(typeof(T).Name, null, typeof(BoxCollider2D), typeof(T));
		zone.transform.position = new Vector3(x, 0, 0);
		zone.GetComponent<Collider2D>().isTrigger = trigger;
		return zone.GetComponent<T>();
	}

	static void Is(DamageDefine hit, DamageType type, float damage, params float[] values)
	{
		// Type and damage are compared together, then the typeValues array element by element.
		Assert.Equal((type, damage), (hit.type, hit.damage));
		Assert.Equal(values, hit.typeValues);
	}

	/// <summary>
	/// Only the extra value varies; the direction is zero and there is no source pawn.
	/// </summary>
	static DamageDefine Hit(DamageType type, float damage, float value = 0) => new DamageDefine(type, damage, Vector2.zero, value, null);

	[Fact]
	public void HitIsScaledByTheHitPartUsesChangedDamageAndSparesInvulnerablePawn()
	{
		var hits = new List<DamageDefine>();
		Pawn attacker = Body(0);
		GameObject blade = Part(attacker, true, typeof(DamageOnCollide), typeof(ChangePawnDamage));
		blade.GetComponent<ChangePawnDamage>()._damage = 20;
		Pawn victim = Victim(0, hits);
		// The victim's root doubles incoming damage: 20 from ChangePawnDamage × 2 = 40, so health
		// goes from 100 to 60.
		victim.transform.parent.gameObject.AddComponent<ModifyDamageWhenHit>()._damageModifier = 2;
		Engine.Step();
		Assert.Equal(60f, victim.health);
		// The modified hit carries the CRITICAL flag and the attacker as its pawn.
		Assert.True(hits[0].IsDamageType(DamageType.CRITICAL));
		Assert.Same(attacker, hits[0].pawn);

		GameObject shield = Make("Shield");
		shield.SetActive(false);
		shield.AddComponent<MakePawnInvulnerable>()._pawn = victim;
		shield.SetActive(true);
		// Turning the blade off and on again arms it for a new hit.
		blade.SetActive(false);
		Engine.Step();
		blade.SetActive(true);
		Engine.Step();
		// The shielded victim keeps 60 health, but the second hit is still reported through
		// Damaged.
		Assert.Equal((60f, 2), (victim.health, hits.Count));
		shield.SetActive(false);
		// Disabling the shield lifts invulnerability at once.
		Assert.False(victim.isInvulnerable);
	}

	[Fact]
	public void HitVolumesPutTheirOwnTypeAndValuesIntoTheDefine()
	{
		// Each row gives a volume type, the flags its hit must carry, its damage and its
		// typeValues. Every owner has the default damage of 10.
		var cases = new (Type type, DamageType flags, float damage, float[] values)[]
		{
			(typeof(DamageOnCollide), DamageType.STANDARD, 10, new float[] { 0 }),
			(typeof(KnockbackOnCollide), DamageType.KNOCKBACK, 0, new float[] { 10, 1 }),
			(typeof(DamageBasedKnockbackOnCollide), DamageType.KNOCKBACK, 0, new float[] { 20, 2 }),
			(typeof(BlindOnCollide), DamageType.BLIND, 0, new float[] { 2.5f }),
			(typeof(FreezeOnCollide), DamageType.FREEZE, 0, new float[] { 7 }),
			(typeof(PoisonOnCollide), DamageType.POISON, 0, new float[] { 30 }),
			(typeof(ExplodeOnCollide), DamageType.STANDARD, 10, new float[] { 0 }),
			(typeof(SpeedBasedDamageOnCollide), DamageType.STANDARD, 10, new float[] { 0 }),
			(typeof(SpecialDamageOnCollide), DamageType.LIGHTNING, 17, new float[] { 0 }),
		};
		var hits = new List<DamageDefine>[cases.Length];
		var owners = new Pawn[cases.Length];
		int dealt = 0;
		for (int i = 0; i < cases.Length; i++)
		{
			owners[i] = Body(i * 10);
			// Every owner moves up at 1 unit per second; speed-based volumes check this speed and
			// knockback origins show it.
			owners[i].transform.parent.GetComponent<Rigidbody2D>().velocity = Vector2.up;
			var volume = Part(owners[i], true, cases[i].type).GetComponent<DamageOnCollide>();
			volume.DealtDamage += () => dealt++;
			if (volume is DamageBasedKnockbackOnCollide based) based._baseDamage = 5;
			if (volume is SpeedBasedDamageOnCollide fast) fast._requiredSpeed = 1;
			// Special damage is 10 × 1.5 + 2 = 17, as the LIGHTNING row expects.
			if (volume is SpecialDamageOnCollide special) (special._damageType, special._bonusDamage, special._pawnDamageMultiplier) = (DamageType.LIGHTNING, 2, 1.5f);
			Victim(i * 10, hits[i] = new List<DamageDefine>());
		}
		Pawn slow = Body(100);
		slow.transform.parent.GetComponent<Rigidbody2D>().velocity = Vector2.up;
		// This volume needs 1.5 but its owner moves at 1, so the victim at 100 is spared.
		Volume<SpeedBasedDamageOnCollide>(slow)._requiredSpeed = 1.5f;
		Pawn spared = Victim(100);
		Engine.Step();
		Assert.Equal(100f, spared.health);
		for (int i = 0; i < cases.Length; i++)
		{
			Is(hits[i][0], cases[i].flags, cases[i].damage, cases[i].values);
			Assert.Same(owners[i], hits[i][0].pawn);
		}
		// DealtDamage fires once for each volume that hit.
		Assert.Equal(cases.Length, dealt);
		// The owner of the explode volume, row 6, dies when it hits.
		Assert.Equal(0f, owners[6].health);
		// The origin is the owner after one 1/60 s step at 1 unit per second upward from (10, 0).
		Assert.Equal(new Vector2(10, 1 / 60f), hits[1][0].origin);
	}

	[Fact]
	public void RelaysQueueEarlyEntersAndRestrictedRelayPassesOnlyAllowedLayers()
	{
		Pawn attacker = Body(0);
		// The blade has DamageOnCollide but no collider, so contacts reach it through the relay.
		GameObject blade = Make("Blade", attacker.transform.parent, typeof(DamageOnCollide));
		var relay = Volume<RelayTriggerToBaseOnCollide>(attacker);
		// The relay starts disabled while the victim already overlaps it.
		relay.enabled = false;
		relay._relayTarget = blade;
		Pawn early = Victim(0);
		Engine.Step();
		Assert.Equal(100f, early.health);
		relay.enabled = true;
		Engine.Step();
		// Enabling the relay delivers the enter it held, and the blade deals 10.
		Assert.Equal(90f, early.health);

		var restricted = Volume<RestrictedRelayToBaseOnCollide>(Body(10));
		// Only colliders on the JOTUN layer are passed on.
		restricted._allowedCollisionLayers = new[] { LayerType.JOTUN };
		Pawn jotun = Victim(10), thora = Victim(10);
		jotun.transform.parent.GetComponentInChildren<Collider2D>().gameObject.layer = (int)LayerType.JOTUN;
		thora.transform.parent.GetComponentInChildren<Collider2D>().gameObject.layer = (int)LayerType.THORA;
		Engine.Step();
		// There is no relay target yet, so the allowed contact waits.
		Assert.Equal(100f, jotun.health);
		restricted.relayTarget = blade;
		// Setting the target passes the held contact on at once, without a step; the THORA victim
		// is filtered out.
		Assert.Equal((90f, 100f), (jotun.health, thora.health));
	}

	[Fact]
	public void DamageOverTimeAndContactHits()
	{
		Pawn dot = Victim(0);
		Volume<DotOnCollide>(Body(0));
		Pawn stay = Victim(10);
		var hot = Zone<DotDamageOnTriggerStay>(10, true);
		hot._damagePerSecond = 30;
		// A hit collider on the body's root; moving volumes touching level geometry with no body.
		Pawn bare = Body(70);
		bare.transform.parent.gameObject.AddComponent<BoxCollider2D>();
		Volume<DotOnCollide>(Body(70));
		Volume<DamageOnCollide>(Body(70));
		Pawn burnt = Body(20);
		GameObject burn = Make("Burn", burnt.transform.parent);
		burn.SetActive(false);
		var over = burn.AddComponent<DamagePawnOverTime>();
		(over._pawn, over._damage, over._damageInterval, over._firstDamageTime, over._damageOnEnable) = (burnt, 5, 1, 0.5f, true);
		burn.SetActive(true);
		Assert.Equal(95f, burnt.health);
		List<DamageDefine> lava = new List<DamageDefine>(), blast = new List<DamageDefine>(), rock = new List<DamageDefine>(), cloud = new List<DamageDefine>();
		Pawn lavaPawn = Victim(30, lava);
		// LavaKnockback sits on the victim's own root.
		Make("Lava", lavaPawn.transform.parent, typeof(LavaKnockback));
		Victim(40.5f, blast);
		var explosion = Zone<ExplosionDamage>(40, true);
		(explosion._damage, explosion._knockbackSpeed, explosion._knockbackTime) = (5, 8, 0.3f);
		Victim(50.5f, rock);
		var roll = Zone<DamageAndKnockbackOnCollision>(50, false);
		(roll._damage, roll._knockbackSpeed, roll._knockbackTime) = (5, 8, 0.3f);
		Victim(60.5f, cloud);
		var storm = Zone<LightningCloud>(60, false);
		(storm._damage, storm._knockbackSpeed, storm._knockbackTime, storm._blindDuration) = (5, 8, 0.3f, 4);
		// Each gets a Rigidbody2D and a pawnless wall collider on top of it, so their contact code
		// also meets a collider with no Pawn.
		foreach (Component c in new Component[] { hot, roll, storm })
		{
			c.gameObject.AddComponent<Rigidbody2D>();
			Make("Wall", null, typeof(BoxCollider2D)).transform.position = c.transform.position;
		}

		Run(1);
		// The first frame is the enter; the 59 stays deal their per-second damage by frame time.
		Assert.Equal(100 - 10 * 59 / 60f, dot.health, 3);
		Assert.Equal(100 - 30 * 59 / 60f, stay.health, 3);
		// The bare body loses 10 to the DamageOnCollide enter, then the dot over the stays.
		Assert.Equal(90 - 10 * 59 / 60f, bare.health, 3);
		Assert.Equal(90f, burnt.health);
		Assert.Equal(75f, lavaPawn.health, 3);
		// Lava hits as a 15-damage KNOCKBACK with values 10, 0.5 and 10, and the victim ends the
		// second at 75.
		Is(lava[0], DamageType.KNOCKBACK, 15, 10, 0.5f, 10);
		Is(blast[0], DamageType.KNOCKBACK, 5, 8, 0.3f);
		Is(rock[0], DamageType.KNOCKBACK, 5, 8, 0.3f);
		Is(cloud[0], DamageType.KNOCKBACK, 5, 8, 0.3f);
		Is(cloud[1], DamageType.BLIND, 0, 4);
		// Each of these hits once in the second and the cloud twice, knockback then blind. The
		// blast's origin is the zone's centre.
		Assert.Equal((1, 1, 2, new Vector2(40, 0)), (blast.Count, rock.Count, cloud.Count, blast[0].origin));
		Run(1);
		Assert.Equal(85f, burnt.health);
		burn.SetActive(false);
		Run(2);
		// Once disabled at 2 s, the burn deals nothing more.
		Assert.Equal(85f, burnt.health);
	}

	[Fact]
	public void DamageFeedbackShowsTheEffectForItsDurationAndFlashes()
	{
		Pawn pawn = Victim(0);
		Transform root = pawn.transform.parent;
		GameObject poisoned = Make("Poisoned", root), cured = Make("Cured", root), fx = Make("Fx", root);
		poisoned.SetActive(false);
		cured.SetActive(false);
		fx.SetActive(false);
		var effect = fx.AddComponent<ActivateOnDamage>();
		(effect._objectToActivate, effect._cureStopEffect, effect._damageType) = (poisoned, cured, DamageType.POISON);
		fx.SetActive(true);
		var flash = Make("Sprite", root, typeof(tk2dSprite), typeof(FlashWhenDamaged)).GetComponent<FlashWhenDamaged>();
		Color red = new Color(1, 0, 0, 1);
		(flash._flashColor, flash._animationTime) = (red, 0.5f);
		tk2dSprite sprite = flash.GetComponent<tk2dSprite>();

		pawn.ApplyDamage(Hit(DamageType.POISON, 0, 2));
		Run(1.5f);
		pawn.ApplyDamage(Hit(DamageType.POISON, 0, 2));
		Run(1);
		// The second hit at 1.5 s restarts the 2 s duration, so the effect is still on at 2.5 s.
		Assert.True(poisoned.activeSelf);
		Run(1.5f);
		// It is off by 4 s, past the 3.5 s end.
		Assert.False(poisoned.activeSelf);
		pawn.ApplyDamage(Hit(DamageType.POISON, 0, 2));
		Zone<RemovePoisonOnCollide>(0, true);
		Run(2 / 60f);
		// Two frames in the cure zone remove the poison: the effect goes off and the cured object
		// shows.
		Assert.Equal((false, true), (poisoned.activeSelf, cured.activeSelf));

		Assert.True(sprite.color == Color.white);
		pawn.ApplyDamage(Hit(DamageType.STANDARD, 10));
		// The flash turns the sprite red at once.
		Assert.True(sprite.color == red);
		Run(0.25f);
		// Halfway through the 0.5 s flash, the colour lies between red and white.
		Assert.True(sprite.color != red && sprite.color != Color.white);
		Run(0.5f);
		Assert.True(sprite.color == Color.white);
		pawn.isInvulnerable = true;
		pawn.ApplyDamage(Hit(DamageType.STANDARD, 10));
		// An invulnerable pawn does not flash.
		Assert.True(sprite.color == Color.white);
	}

	[Fact]
	public void HurtSoundKeepsItsCooldownsAndStopsAfterDeath()
	{
		Pawn pawn = Victim(0);
		Transform root = pawn.transform.parent;
		Make("Audio", root, typeof(AudioManager));
		var hurt = Make("Hurt", root, typeof(PlaySoundWhenDamaged)).GetComponent<PlaySoundWhenDamaged>();
		(hurt.sound, hurt._knockbackCooldown, hurt._stopSoundWhenDead) = ("Hurt", 0.25f, true);
		AudioSource source = null;
		// The clip lasts 0.1 s, so by each later check the previous play has ended and isPlaying
		// reflects only the latest hit.
		var clip = new AudioClip { length = 0.1f };
		root.GetComponentInChildren<AudioManager>()._sounds = new[] { new AudioManager.Sound { _name = "Hurt", _clip = clip } };
		// The AudioSource is looked up on first use and then kept.
		Func<bool> playedNow = () => (source = source ?? root.GetComponentInChildren<AudioSource>()) != null && source.isPlaying;
		Run(2);
		pawn.ApplyDamage(Hit(DamageType.STANDARD, 10));
		Assert.True(playedNow());
		Run(0.5f);
		pawn.ApplyDamage(Hit(DamageType.STANDARD, 10));
		// 0.5 s after a hit that played, a standard hit is silent.
		Assert.False(playedNow());
		pawn.ApplyDamage(Hit(DamageType.KNOCKBACK, 0));
		// A knockback hit plays anyway; it has its own 0.25 s cooldown.
		Assert.True(playedNow());
		Run(1.1f);
		pawn.ApplyDamage(Hit(DamageType.STANDARD, 100));
		// 1.1 s later the lethal 100-damage hit still plays.
		Assert.True(playedNow());
		Run(1.1f);
		pawn.ApplyDamage(Hit(DamageType.KNOCKBACK, 0));
		// After death nothing plays, since _stopSoundWhenDead is set.
		Assert.False(playedNow());

		// The attacker's sound plays when one of its volumes deals damage.
		Pawn attacker = Body(10);
		Volume<DamageOnCollide>(attacker);
		var dealt = attacker.transform.parent.gameObject.AddComponent<PlaySoundOnCollideDamage>();
		(dealt._soundName, dealt._audio) = ("Hurt", root.GetComponentInChildren<AudioManager>());
		Pawn victim = Victim(10);
		Engine.Step();
		Assert.Equal(90f, victim.health);
		Assert.True(playedNow());
	}

	[Fact]
	public void TargetPawnDeathAndReinitializeToggleObjects()
	{
		Pawn boss = Body(0);
		var target = Make("Target", null, typeof(ObjectTarget)).GetComponent<ObjectTarget>();
		target._targets = new[] { boss.transform.parent.gameObject };
		GameObject door = Make("Door"), wall = Make("Wall");
		door.SetActive(false);
		GameObject toggles = Make("Toggles");
		(toggles.AddComponent<EnableOnPawnDeath>()._target, toggles.GetComponent<EnableOnPawnDeath>()._objects) = (target, new List<GameObject> { door });
		(toggles.AddComponent<DisableOnPawnDeath>()._target, toggles.GetComponent<DisableOnPawnDeath>()._objects) = (target, new List<GameObject> { wall });
		(toggles.AddComponent<EnableOnPawnReinitialize>()._target, toggles.GetComponent<EnableOnPawnReinitialize>()._objects) = (target, new List<GameObject> { wall });
		(toggles.AddComponent<DisableOnPawnReinitialize>()._target, toggles.GetComponent<DisableOnPawnReinitialize>()._objects) = (target, new List<GameObject> { door });
		Engine.Step();
		boss.ApplyDamage(Hit(DamageType.STANDARD, 60));
		// 40 health is left, so the boss lives and nothing changes.
		Assert.Equal((false, true), (door.activeSelf, wall.activeSelf));
		boss.ApplyDamage(Hit(DamageType.STANDARD, 60));
		// Death shows the door and hides the wall.
		Assert.Equal((true, false), (door.activeSelf, wall.activeSelf));
		boss.ResetPawn();
		// ResetPawn reverses both through the reinitialize components.
		Assert.Equal((false, true), (door.activeSelf, wall.activeSelf));
	}

	[Fact]
	public void ObjectTargetGivesTheClosestLiveTargetEvenOutOfRange()
	{
		GameObject near = Make("Near"), far = Make("Far"), spot = Make("Spot");
		(near.transform.position, far.transform.position, spot.transform.position) = (new Vector3(3, 0, 0), new Vector3(9, 0, 0), new Vector3(5, 5, 0));
		var target = Make("Target", null, typeof(ObjectTarget)).GetComponent<ObjectTarget>();
		// far is listed first, and it is what GetTarget returns.
		target._targets = new[] { far, near };
		GameObject mover = Make("Mover");
		mover.SetActive(false);
		var move = mover.AddComponent<ChangeTargetPositionOnEnable>();
		(move._target, move.position) = (target, spot.transform);
		mover.SetActive(true);
		// Enabling the mover moved near onto the spot at (5, 5).
		Assert.Equal(new Vector3(5, 5, 0), near.transform.position);
		// Both targets lie beyond range 1 of the mover at the origin (near about 7.07 away, far
		// 9), yet the closest one is still returned.
		Assert.Same(near, target.GetClosestTarget(mover.transform, 1));
		Assert.Same(far, target.GetTarget());
		Assert.Same(near, target.GetClosestTarget(mover.transform, 10));
		mover.transform.position = far.transform.position;
		// far is destroyed with the mover standing on its spot.
		UnityEngine.Object.DestroyImmediate(far);
		// GetTarget passes over the destroyed first entry.
		Assert.Same(near, target.GetTarget());
		// A destroyed target is skipped even when nearest and listed last.
		Array.Reverse(target._targets);
		Assert.Same(near, target.GetClosestTarget(mover.transform, 1));
	}

	[Fact]
	public void HitVolumeDealsOncePerEnableAndOnlyTheExcessOfAHarderHit()
	{
		Pawn attacker = Body(0);
		var volume = Volume<DamageOnCollide>(attacker);
		Pawn victim = Victim(0);
		Engine.Step();
		Bounce(victim);
		// One step of contact deals the default 10; leaving and coming back deals nothing more.
		Assert.Equal(90f, victim.health);
		attacker.damage = 15;
		Bounce(victim);
		// At 15, only the 5 beyond the 10 already dealt is taken.
		Assert.Equal(85f, victim.health);
		attacker.damage = 12;
		Bounce(victim);
		// 12 is below 15, so nothing is added.
		Assert.Equal(85f, victim.health);
		volume.enabled = false;
		volume.enabled = true;
		Bounce(victim);
		// Re-enabling clears the record, so a full 12 is dealt: 85 goes to 73.
		Assert.Equal(73f, victim.health);
	}

	[Fact]
	public void HitVolumeSkipsItsOwnersOwnerAndTriggersUnlessAllowed()
	{
		Pawn player = Victim(0);
		Pawn arrow = Body(0);
		// The arrow's volume belongs to a pawn owned by the player, who stands inside it.
		arrow._pawnOwner = player;
		Volume<DamageOnCollide>(arrow);
		Pawn ghost = Body(10), spirit = Body(20);
		Part(ghost, true);
		Part(spirit, true);
		// Both bodies have only trigger parts, and only spirit allows its triggers to be damaged.
		spirit._triggersCanBeDamaged = true;
		Volume<DamageOnCollide>(Body(10));
		Volume<DamageOnCollide>(Body(20));
		// The owner's root sits in a holder with its own solid body over the volume.
		Pawn self = Body(30);
		Volume<DamageOnCollide>(self);
		GameObject holder = Make("Holder", null, typeof(Rigidbody2D), typeof(BoxCollider2D));
		holder.transform.position = new Vector3(30, 0, 0);
		// self's root now sits under a holder whose solid collider overlaps self's own volume.
		self.transform.parent.SetParent(holder.transform);
		Engine.Step();
		// Only spirit is hurt.
		Assert.Equal((100f, 100f, 90f, 100f), (player.health, ghost.health, spirit.health, self.health));
	}

	[Fact]
	public void HeightFilterBlocksOtherDepthsUnlessOnAJumpPlatformOrTheLevelAllows()
	{
		LevelLoader loader = LevelScene.Boot();
		// The arena blocks collisions between different depths.
		LevelScene.Level("Arena", l => l._blockDifferentZCollisions = true);
		loader.CleanLoadLevel("Arena");
		Run(1);
		LevelSettings level = loader.CurrentLevel;

		// Away from the player, who stands at the level's start point.
		Volume<DamageOnCollide>(Body(20));
		Volume<DamageOnCollide>(Body(30));
		// Both victims stand at z 1, while the volumes are at z 0.
		Pawn low = Victim(20, null, 1), other = Victim(30, null, 1);
		Engine.Step();
		Assert.Equal((100f, 100f), (low.health, other.health));
		GameObject platform = Make("JumpPlatform", null, typeof(BoxCollider2D));
		(platform.layer, platform.transform.position) = ((int)LayerType.HEIGHT_TRANSITION_ZONE, new Vector3(20, 0, 0));
		Bounce(low);
		// Touching the platform, low is hit across depths.
		Assert.Equal(90f, low.health);
		// Turning the level's flag off lets other be hit as well.
		level._blockDifferentZCollisions = false;
		Bounce(other);
		Assert.Equal(90f, other.health);
	}
}

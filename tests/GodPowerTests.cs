/*
 * Tests the god powers as the player uses them. Player builds a player with PlayerPowerBehaviour
 * and a child "Powers" object holding GodPowersManager and an AudioManager, and each test adds
 * powers through Power. Each entry in the save's availablePowers adds one charge of capacity to
 * that power. The tests drive L to use a power, E and Q to change power, D and A to face right and
 * left, and K for charged attacks. Arena loads a level for powers that spawn objects into its
 * spawnedObjectHolder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.WiiU;
using Xunit;
using static GodPowerType;
using static PlayerScene;
using Object = UnityEngine.Object;

/// <summary>
/// The god powers: selection and charges, the HUDs and each power, through the player's key presses.
/// </summary>
public class GodPowerTests : GameTest
{
	static SaveGame Save => SaveManager.GetInstance().currentSaveGame;
	static GodPowersManager Manager => JotunUtil.GodPowerManager;

	/// <summary>
	/// After the game has run a while, a player with PlayerPowerBehaviour ("Power" clip), the given behaviours and
	/// PlayerMoveBehaviour, and a child "Powers" (GodPowersManager, AudioManager with "ChangePower") filled by add.
	/// </summary>
	static GameObject Player(Action<GameObject> add, tk2dSpriteAnimationClip[] clips = null, params Type[] behaviours)
	{
		Run(0.2f);
		var types = new List<Type> { typeof(PlayerPowerBehaviour) };
		types.AddRange(behaviours);
		types.Add(typeof(PlayerMoveBehaviour));
		return MakePlayer(new[] { Clip("Power", 3) }.Concat(clips ?? new tk2dSpriteAnimationClip[0]).ToArray(), p =>
		{
			p.Get<PlayerPowerBehaviour>()._animationName = "Power";
			GameObject powers = Child(p, "Powers");
			powers.AddComponent<GodPowersManager>();
			// The change-power step plays this sound; no AudioSource exists until it does.
			powers.AddComponent<AudioManager>()._sounds = new[] { new AudioManager.Sound { _name = "ChangePower" } };
			add(powers);
		}, types.ToArray());
	}

	static T Power<T>(GameObject powers, GodPowerType type, Action<T> set = null) where T : BaseGodPower
	{
		// Each power lives on a child named after its type, with no animation unless set.
		T power = Child(powers, type.ToString()).AddComponent<T>();
		(power._type, power._powerAnimation) = (type, "");
		set?.Invoke(power);
		return power;
	}

	static GameObject Off(GameObject parent, string name)
	{
		GameObject go = Child(parent, name);
		go.SetActive(false);
		return go;
	}

	/// <summary>A prefab: an object under an inactive holder, so only its clones run.</summary>
	static GameObject Prefab(string name) => Child(Off(new GameObject("Prefabs"), "Holder"), name);

	/// <summary>The loaded level "Arena" (LevelScene), its own stand-in player removed for the test's.</summary>
	static LevelSettings Arena()
	{
		LevelLoader loader = LevelScene.Boot();
		LevelScene.Level("Arena", null);
		loader.CleanLoadLevel("Arena");
		Run(1f);
		// The level's own player is destroyed so the test's player is the only one.
		Object.DestroyImmediate(JotunUtil.PlayerObject);
		return loader.CurrentLevel;
	}

	static void Press(KeyCode key, float hold = 0.05f, float after = 0.05f)
	{
		Input.SetKey(key, true);
		Run(hold);
		Input.SetKey(key, false);
		Run(after);
	}

	static void Hit(Pawn pawn, float damage) => pawn.ApplyDamage(new DamageDefine(DamageType.STANDARD, damage, Vector2.zero, null));

	[Fact]
	public void PowerPressUsesTheSelectedPowerAndChangePowerStepsOncePerDelay()
	{
		// The capacities are THUNDER 2, SHIELD 1 and REVIVE 1; HEALING has 0.
		Save.availablePowers.AddRange(new[] { THUNDER, THUNDER, SHIELD, REVIVE });
		GameObject p = Player(m =>
		{
			Power<BaseGodPower>(m, HEALING);
			Power<BaseGodPower>(m, THUNDER, t => t._powerAnimation = "Thunder");
			Power<BaseGodPower>(m, SHIELD);
			Power<BaseGodPower>(m, REVIVE);
		}, new[] { Clip("Thunder", 3) });
		var events = new List<string>();
		Manager.PowerTypeChanged += (t, c, max) => events.Add($"{t} {c}/{max}");
		Manager.PowerUsed += t => events.Add("used " + t);
		Run(0.05f);
		// Every power reports once in order, then the selection lands on THUNDER, passing HEALING
		// with no capacity.
		Assert.Equal(new[] { "HEALING 0/0", "THUNDER 2/2", "SHIELD 1/1", "REVIVE 1/1", "THUNDER 2/2" }, events);
		Assert.Null(Manager.GetComponent<AudioSource>());
		events.Clear();
		Press(KeyCode.L);
		Assert.Equal(("Thunder", 1), (p.Playing(), Manager.GetNumberAvailableCharges()));
		// The charge count is reported before the use.
		Assert.Equal(new[] { "THUNDER 1/2", "used THUNDER" }, events);
		Input.SetKey(KeyCode.E, true);
		Run(0.15f);
		Assert.Equal((SHIELD, true), (Manager.currentPowerType, Manager.GetComponent<AudioSource>().isPlaying));
		Run(0.1f);
		Input.SetKey(KeyCode.E, false);
		// While E is held, the selection steps once per delay: SHIELD at 0.15 s, then REVIVE.
		Assert.Equal(REVIVE, Manager.currentPowerType);
		Run(0.3f);
		Press(KeyCode.L);
		// Revive has no animation, so "Power" plays.
		Assert.Equal(("Power", 0), (p.Playing(), Manager.GetNumberAvailableCharges()));
		Run(0.3f);
		events.Clear();
		Press(KeyCode.L);
		// With no charges left, a press reports nothing.
		Assert.Empty(events);
		Manager.ResetAllCharges(false);
		// The reset refills Revive to 1 and Thunder to 2.
		Assert.Equal((1, 2), (Manager.GetNumberAvailableCharges(), Manager.GetNumberAvailableCharges(THUNDER)));
	}

	[Fact]
	public void IconsShowPowersWithCapacityInOrderAndLiftTheSelectedOne()
	{
		// The capacities are HEALING 1, SHIELD 2 and REVIVE 1; LANCE has 0.
		Save.availablePowers.AddRange(new[] { HEALING, SHIELD, SHIELD, REVIVE });
		GodPowerIcons hud = null;
		Player(m =>
		{
			foreach (GodPowerType t in new[] { HEALING, LANCE, SHIELD, REVIVE })
				Power<BaseGodPower>(m, t);
			GameObject row = new GameObject("Hud");
			hud = row.AddComponent<GodPowerIcons>();
			hud._selector = Child(row, "Selector");
			hud._selector.transform.localPosition = new Vector3(0, 0.4f);
			hud._selector.transform.localScale = Vector3.one * 1.3f;
			// Revive has no icon.
			foreach (GodPowerType t in new[] { SHIELD, LANCE, HEALING })
			{
				GameObject icon = Off(row, t.ToString());
				Child(icon, "Count").AddComponent<TextMesh>();
				hud._godPowerPairs.Add(new GodPowerIcons.GodPowerObjectPair { type = t, gameObject = icon });
			}
		});
		// Row lists the active icons left to right, with their x, y and scale.
		string Row() => string.Join(" ", hud._godPowerPairs.Select(i => i.gameObject.transform).Where(i => i.gameObject.activeSelf).OrderBy(i => i.localPosition.x)
			.Select(i => $"{i.name}@{i.localPosition.x:0.##},{i.localPosition.y:0.#}x{i.localScale.x:0.#}"));
		string Count(GodPowerType t) => hud.transform.Find(t.ToString()).GetComponentInChildren<TextMesh>().text;
		Run(0.05f);
		Assert.Empty(Debug.errors); // Revive, with no icon, once put a null into the sorted row.
		// LANCE has no capacity and stays hidden. Icons sit 1.35 apart, and the selected one takes
		// the selector's y 0.4 and scale 1.3.
		Assert.Equal("HEALING@0,0.4x1.3 SHIELD@1.35,0x1", Row());
		Assert.Equal(("1", new Vector3(0, 0.4f)), (Count(HEALING), hud._selector.transform.position));
		Press(KeyCode.E);
		Assert.Equal("HEALING@0,0x1 SHIELD@1.35,0.4x1.3", Row());
		Assert.Equal(("2", new Vector3(1.35f, 0.4f)), (Count(SHIELD), hud._selector.transform.position));
		Save.AddGodPowerCharge(LANCE);
		Manager.ResetAllCharges(false);
		// A charge for LANCE inserts it in type order, pushing SHIELD to 2.7.
		Assert.Equal("HEALING@0,0x1 LANCE@1.35,0x1 SHIELD@2.7,0.4x1.3", Row());
		Run(0.05f);
		Save.availablePowers.Remove(LANCE);
		Manager.ResetAllCharges(false);
		// With LANCE removed, the row packs back together.
		Assert.Equal("HEALING@0,0x1 SHIELD@1.35,0.4x1.3", Row());
	}

	[Fact]
	public void GamePadTouchOnAnIconWithChargesSelectsItAndPressesPowerOncePerTouch()
	{
		Save.availablePowers.AddRange(new[] { HEALING, SHIELD, SHIELD });
		GodPowerGamePad pad = null;
		Camera cam = null;
		Player(m =>
		{
			Power<BaseGodPower>(m, HEALING);
			Power<BaseGodPower>(m, SHIELD);
			GameObject hud = new GameObject("GamePadHud");
			pad = hud.AddComponent<GodPowerGamePad>();
			cam = Child(hud, "Camera").AddComponent<Camera>();
			// GamePadCamera is non-public and is set by reflection.
			typeof(GodPowerGamePad).GetField("GamePadCamera", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(pad, cam);
			foreach (GodPowerType t in new[] { HEALING, SHIELD })
			{
				GameObject icon = Child(hud, t.ToString());
				// HEALING is placed at x -2 and SHIELD at x 2.
				icon.transform.position = new Vector3(t == HEALING ? -2 : 2, 1);
				Child(Off(icon, "Count"), "Text").AddComponent<TextMesh>();
				pad._godPowerPairs.Add(new GodPowerGamePad.GodPowerObjectPair { type = t, gameObject = icon, mask = Off(icon, "Mask"), mesh = Off(icon, "Mesh").AddComponent<MeshRenderer>() });
			}
		});
		void Touch(float x, float y, float hold)
		{
			GamePad.access.SetState(new GamePadState { touch = cam.WorldToScreenPoint(new Vector3(x, -y)) });
			JotunUtil.Input.AddFakeButton("GamePadTouch");
			Run(hold);
			JotunUtil.Input.RemoveFakeButton("GamePadTouch");
			Run(0.4f);
		}
		Run(0.05f);
		Assert.True(pad._godPowerPairs.All(i => i.mesh.gameObject.activeSelf && i.mask.activeSelf));
		Touch(2, 1, 0.5f);
		// Touching SHIELD selects and uses it once even when held 0.5 s; its count shows 1.
		Assert.Equal((SHIELD, 1, "1"), (Manager.currentPowerType, Manager.GetNumberAvailableCharges(), pad._godPowerPairs[1].cachedTextMesh.text));
		Touch(2, 1, 0.1f);
		Assert.Equal(0, Manager.GetNumberAvailableCharges());
		Press(KeyCode.Q);
		Touch(2, 1, 0.1f);
		// After Q back to HEALING, a touch on SHIELD with no charges neither selects nor uses it.
		Assert.Equal((HEALING, 1), (Manager.currentPowerType, Manager.GetNumberAvailableCharges()));
	}

	[Fact]
	public void HealingHealsByItsValueAndCuresTheListedEffects()
	{
		Save.AddGodPowerCharge(HEALING);
		GameObject poisoned = null;
		GameObject p = Player(m =>
		{
			// The poison modifier sits on the player, the parent of "Powers".
			ActivateOnDamage poison = Child(m.transform.parent.gameObject, "Poison").AddComponent<ActivateOnDamage>();
			(poison._objectToActivate, poison._damageType) = (poisoned = Off(poison.gameObject, "Green"), DamageType.POISON);
			Power<HealingGodPower>(m, HEALING, h => (h._healValue, h._modifiersToCure) = (25f, new[] { poison }));
		});
		Pawn pawn = p.Get<Pawn>();
		Run(0.05f);
		pawn.ApplyDamage(new DamageDefine(DamageType.POISON, 30f, Vector2.zero, 5f, null));
		Assert.Equal((70f, true), (pawn.health, poisoned.activeSelf));
		Press(KeyCode.L);
		// 70 plus 25 is 95, the poison is cured, and the only charge is spent.
		Assert.Equal((95f, false, 0), (pawn.health, poisoned.activeSelf, Manager.GetNumberAvailableCharges()));
	}

	[Fact]
	public void ShieldMakesThePlayerInvulnerableForItsTimeExtendedByAnotherUseAndEndedByAReset()
	{
		Save.availablePowers.AddRange(new[] { SHIELD, SHIELD });
		ShieldGodPower shield = null;
		GameObject p = Player(m => shield = Power<ShieldGodPower>(m, SHIELD, s =>
			(s._shieldObject, s._activeEffect, s._invulnerabilityTime) = (Off(s.gameObject, "Bubble"), Off(s.gameObject, "Glow"), 1f)));
		Pawn pawn = p.Get<Pawn>();
		(bool, bool, bool) State() => (pawn.isInvulnerable, shield._shieldObject.activeSelf, shield._activeEffect.activeSelf);
		Run(0.05f);
		Press(KeyCode.L, 0.05f, 0.3f);
		Assert.Equal((true, true, true), State());
		Hit(pawn, 20f);
		// While shielded, the 20-damage hit costs no health.
		Assert.Equal(100f, pawn.health);
		Manager.ResetAllCharges(true);
		// A reset with true ends the shield at once.
		Assert.Equal((false, false, false), State());
		Press(KeyCode.L, 0.05f, 0.5f);
		Press(KeyCode.L, 0.05f, 0.7f);
		Assert.Equal((true, true, true, 0), (pawn.isInvulnerable, shield._shieldObject.activeSelf, shield._activeEffect.activeSelf, Manager.GetNumberAvailableCharges()));
		Run(0.35f);
		// The second use, about 0.55 s after the first, restarts the 1 s time, so the shield is
		// still on at 1.3 s and gone by 1.65 s.
		Assert.Equal((false, false, false), State());
	}

	[Fact]
	public void LanceFliesAlongTheFacingAndSteersTowardTheNearestBossPartItCanHit()
	{
		LevelSettings arena = Arena();
		Save.AddGodPowerCharge(LANCE);
		GameObject prefab = Prefab("Lance");
		prefab.AddComponent<Rigidbody2D>();
		Child(prefab, "Pawn").AddComponent<Pawn>();
		GameObject aim = Child(prefab, "Behaviours");
		aim.AddComponent<BehaviourManager>();
		aim.AddComponent<LanceBehaviour>()._autoAimIncreasePerSec = 100f;
		GameObject boss = new GameObject("Boss") { tag = "Jotun" };
		// The far part at (50,87) is on layer 0; the near part at (6,-2) is on layer 20.
		foreach (var (x, y, layer) in new[] { (50f, 87f, 0), (6f, -2f, 20) })
		{
			GameObject part = Child(boss, "Part");
			(part.layer, part.transform.position) = (layer, new Vector3(x, y));
			part.AddComponent<BoxCollider2D>();
		}
		// Layer 20 is set to ignore layer 13. The steering then goes toward the far part, so the
		// near one is passed over.
		Physics2D.IgnoreLayerCollision(20, 13);
		GameObject p = Player(m => Power<LanceGodPower>(m, LANCE, l => l._lancePrefab = prefab));
		Press(KeyCode.D);
		Input.SetKey(KeyCode.L, true);
		// One step with L down spawns the lance.
		Engine.Step();
		Input.SetKey(KeyCode.L, false);
		Transform lance = arena.spawnedObjectHolder.GetChild(0);
		Rigidbody2D body = lance.GetComponent<Rigidbody2D>();
		Assert.Equal(200f, lance.gameObject.Get<Pawn>().damage);
		Near(p.transform.position, lance.position);
		// The lance leaves at speed 20 along the right facing.
		Near(new Vector2(20, 0), body.velocity);
		Near(Vector2.right, lance.rotation * Vector3.up);
		float Angle() => Mathf.Atan2(body.velocity.y, body.velocity.x) * Mathf.Rad2Deg;
		Run(0.25f);
		float first = Angle();
		Run(0.25f);
		// The turn rate grows over time, so the second quarter-second turns more than the first.
		Assert.True(first > 0f && Angle() - first > first, $"{first}, {Angle()}");
		Run(1.5f);
		// After 2 s the heading is 40 degrees and the speed is still 20.
		Assert.Equal((40f, 20f), ((float)Math.Round(Angle(), 2), (float)Math.Round(body.velocity.magnitude, 2)));
		Near(body.velocity.normalized, lance.rotation * Vector3.up);
	}

	[Fact]
	public void DecoysDrawEnemyTargetingUntilTheirLifetimeEnds()
	{
		LevelSettings arena = Arena();
		Save.availablePowers.AddRange(new[] { DECOY, DECOY });
		GameObject prefab = Prefab("Decoy");
		prefab.AddComponent<Rigidbody2D>();
		PlayerDecoy decoy = prefab.AddComponent<PlayerDecoy>();
		(decoy._lifetime, decoy._deathEffect) = (2f, Off(prefab, "Boom"));
		Child(prefab, "Pawn").AddComponent<Pawn>();
		Child(prefab, "Behaviours").AddComponent<BehaviourManager>();
		PlayerTarget enemy = new GameObject("Enemy").AddComponent<PlayerTarget>();
		enemy.transform.position = new Vector3(10, 0);
		GameObject p = Player(m => Power<DecoyGodPower>(m, DECOY, d => d._decoyPrefab = prefab));
		Assert.Equal(p, enemy.GetTarget());
		Press(KeyCode.A);
		Press(KeyCode.L, 0.05f, 0.3f);
		GameObject first = arena.spawnedObjectHolder.GetChild(0).gameObject;
		Near(p.transform.position, first.transform.position);
		// The first decoy copies the player's left facing.
		Assert.Equal((50f, new Vector2(-1, 0)), (first.Get<Pawn>().damage, first.Get<BehaviourManager>().lastActiveDirection));
		Assert.Equal((first, first, p), (enemy.GetTarget(), enemy.GetClosestTarget(enemy.transform, 20f), enemy.GetClosestTarget(enemy.transform, 5f)));
		Press(KeyCode.D, 0.4f);
		Press(KeyCode.L);
		GameObject second = arena.spawnedObjectHolder.GetChild(1).gameObject;
		Assert.Equal(new Vector2(1, 0), second.Get<BehaviourManager>().lastActiveDirection);
		// After moving right 0.4 s, the second decoy is nearer to the enemy.
		Assert.Equal(second, enemy.GetClosestTarget(enemy.transform, 20f));
		Assert.Contains(enemy.GetTarget(), new[] { first, second });
		Run(1.2f);
		// About 2 s after it spawned, the first decoy shows Boom and the enemy targets the second.
		Assert.Equal((true, false, second), (first.transform.Find("Boom").gameObject.activeSelf, second.transform.Find("Boom").gameObject.activeSelf, enemy.GetTarget()));
		Run(1f);
		// Once both have expired, targeting returns to the player.
		Assert.Equal(p, enemy.GetTarget());
	}

	[Fact]
	public void ThunderShowsTheHammerDuringChargedAttacksUntilItExpires()
	{
		Save.AddGodPowerCharge(THUNDER);
		ThunderGodPower thunder = null;
		// The Charge clip loops at 12 fps and fires "CanReleaseCharge" at frame 2.
		var charge = new tk2dSpriteAnimationClip("Charge", 12f, tk2dSpriteAnimationClip.WrapMode.Loop, 4).SetEvent(2, "CanReleaseCharge");
		GameObject p = Player(m =>
		{
			PlayerChargedAttackBehaviour attack = m.transform.parent.gameObject.Get<PlayerChargedAttackBehaviour>();
			(attack._animationName, attack._releaseAnim) = ("Charge", "Release");
			thunder = Power<ThunderGodPower>(m, THUNDER, t =>
				(t._activeBehaviour, t._enableOnRelease, t._activeEffect, t._activeTime) = (Off(t.gameObject, "Hammer"), Off(t.gameObject, "Spark"), Off(t.gameObject, "Aura"), 2f));
			thunder._activeBehaviour.AddComponent<tk2dSpriteAnimator>();
		}, new[] { charge, Clip("Release", 3) }, typeof(PlayerChargedAttackBehaviour));
		(bool, bool, bool) Shown() => (thunder._activeEffect.activeSelf, thunder._activeBehaviour.activeSelf, thunder._enableOnRelease.activeSelf);
		float HammerFps() => thunder._activeBehaviour.GetComponent<tk2dSpriteAnimator>().ClipFps;
		Run(0.05f);
		Press(KeyCode.L, 0.05f, 0.3f);
		// Using Thunder shows only the aura until a charged attack.
		Assert.Equal((true, false, false), Shown());
		Input.SetKey(KeyCode.K, true);
		Run(0.3f);
		// While charging, the hammer shows at 12 fps, matching the Charge clip.
		Assert.Equal((true, true, false, 12f), (thunder._activeEffect.activeSelf, thunder._activeBehaviour.activeSelf, thunder._enableOnRelease.activeSelf, HammerFps()));
		Input.SetKey(KeyCode.K, false);
		Run(0.1f);
		// On release, the spark shows and the hammer runs at 10 fps.
		Assert.Equal((true, true, true, 10f), (thunder._activeEffect.activeSelf, thunder._activeBehaviour.activeSelf, thunder._enableOnRelease.activeSelf, HammerFps()));
		Run(0.3f);
		Assert.Equal((true, false, false), Shown());
		Run(1.5f);
		// After _activeTime 2 s the aura is gone too.
		Assert.Equal((false, false, false), Shown());
		Press(KeyCode.K, 0.3f, 0f);
		Assert.Equal(("Charge", false), (p.Playing(), thunder._activeBehaviour.activeSelf));
	}

	[Fact]
	public void SacrificeSpeedsAndStrengthensThePlayerButHitsHurtMoreUntilItEnds()
	{
		Save.availablePowers.AddRange(new[] { SACRIFICE, SACRIFICE });
		SacrificeGodPower sacrifice = null;
		GameObject p = Player(m => sacrifice = Power<SacrificeGodPower>(m, SACRIFICE, s =>
		{
			(s._speedModifier = Off(m.transform.parent.gameObject, "Haste").AddComponent<PhysicsModifier>())._speedModifier = 1.5f;
			s._duration = 1f;
		}));
		Pawn pawn = p.Get<Pawn>();
		Run(0.05f);
		Press(KeyCode.L, 0.05f, 0.3f);
		Input.SetKey(KeyCode.D, true);
		Run(0.1f);
		Input.SetKey(KeyCode.D, false);
		// 7.5 is 1.5 times a base speed of 5.
		Near(new Vector2(7.5f, 0), p.Velocity());
		Hit(pawn, 20f);
		// Damage rises to 15, and the 20 hit costs 30.
		Assert.Equal((15f, 70f), (pawn.damage, pawn.health));
		Press(KeyCode.L, 0.05f, 0.8f);
		// The second use restarts the 1 s duration, so the power is still on 0.85 s after it.
		Assert.Equal((15f, true), (pawn.damage, sacrifice._speedModifier.gameObject.activeSelf));
		Run(0.3f);
		Hit(pawn, 20f);
		// Once it ends, damage is 10 again and a 20 hit costs 20: 70 down to 50.
		Assert.Equal((10f, 50f, false), (pawn.damage, pawn.health, sacrifice._speedModifier.gameObject.activeSelf));
		Manager.ResetAllCharges(false);
		Press(KeyCode.L);
		Assert.Equal(15f, pawn.damage);
		pawn.ResetPawn();
		Hit(pawn, 20f);
		// ResetPawn ends the sacrifice: damage is back to 10 and health goes from 100 to 80.
		Assert.Equal((10f, 80f, false), (pawn.damage, pawn.health, sacrifice._speedModifier.gameObject.activeSelf));
	}

	[Fact]
	public void ReviveSpendsAChargeAndRestartsTheSharedEffectFacingThePlayer()
	{
		Save.availablePowers.AddRange(new[] { REVIVE, REVIVE });
		GameObject fx = null;
		Player(m => Power<ReviveGodPower>(m, REVIVE, r =>
		{
			fx = r._activateEffect = Off(m, "Glow");
			fx.AddComponent<tk2dSprite>();
			fx.AddComponent<DelayedDisable>()._timeBeforeDisable = 0.5f;
		}));
		Run(0.05f);
		// Facing left flips the effect.
		Press(KeyCode.A);
		Press(KeyCode.L, 0.05f, 0.3f);
		Assert.Equal((1, true, true), (Manager.GetNumberAvailableCharges(), fx.activeSelf, fx.GetComponent<tk2dSprite>().FlipX));
		Press(KeyCode.L, 0.05f, 0.3f);
		// The second use restarts the effect; without that, the 0.5 s DelayedDisable from the
		// first use would have hidden it before this check.
		Assert.Equal((0, true), (Manager.GetNumberAvailableCharges(), fx.activeSelf));
		Run(0.2f);
		Assert.False(fx.activeSelf);
	}

	[Fact]
	public void ChangePowerSkipsPowersWithNoCapacityAndStopsAtTheEndsUnlessLooping()
	{
		// Only HEALING and DECOY have capacity.
		Save.availablePowers.AddRange(new[] { HEALING, DECOY });
		Player(m => { foreach (GodPowerType t in new[] { HEALING, LANCE, DECOY, THUNDER }) Power<BaseGodPower>(m, t); });
		var seen = new List<GodPowerType>();
		void Tap(KeyCode key)
		{
			Press(key, 0.02f, 0.02f);
			seen.Add(Manager.currentPowerType);
		}
		Run(0.05f);
		Tap(KeyCode.E);
		Tap(KeyCode.E);
		Tap(KeyCode.Q);
		Tap(KeyCode.Q);
		Manager._allowLoop = true;
		Tap(KeyCode.Q);
		Tap(KeyCode.E);
		// E skips LANCE to DECOY, then stops at the end. Q returns to HEALING and stops. With
		// looping on, Q wraps to DECOY and E wraps to HEALING.
		Assert.Equal(new[] { DECOY, DECOY, HEALING, HEALING, DECOY, HEALING }, seen);
	}

	[Fact]
	public void ActivationsWhileInputIsDisabledAreFree()
	{
		Save.AddGodPowerCharge(REVIVE);
		Player(m => Power<ReviveGodPower>(m, REVIVE));
		var used = new List<GodPowerType>();
		Manager.PowerUsed += used.Add;
		Run(0.05f);
		GameObject cutscene = new GameObject("Cutscene", typeof(DisablePlayerInput));
		Press(KeyCode.L);
		// The key press is ignored while a DisablePlayerInput object is active.
		Assert.Empty(used);
		JotunUtil.Input.AddFakeButtonDown("Power");
		Run(0.4f);
		// The fake button still fires the power, but it spends no charge.
		Assert.Equal((1, 1, false), (used.Count, Manager.GetNumberAvailableCharges(), JotunUtil.Input.GetButtonDown("Power")));
		Assert.Empty(Object.FindObjectsOfType<PlatformManager>());
		cutscene.SetActive(false);
		Press(KeyCode.L);
		Assert.Equal((2, 0), (used.Count, Manager.GetNumberAvailableCharges()));
		// Once input is back, a use spends a charge and a PlatformManager appears.
		Assert.NotEmpty(Object.FindObjectsOfType<PlatformManager>());
	}

	[Fact]
	public void ValhallaModeGivesFixedCapacitiesInsteadOfTheSavedOnes()
	{
		Save.AddGodPowerCharge(HEALING);
		Save.AddFlag(JotunFlag.VALHALLA_MODE_ACTIVATED, false);
		GodPowerType[] types = { HEALING, LANCE, DECOY, THUNDER, SHIELD, SACRIFICE, REVIVE };
		Player(m => { foreach (GodPowerType t in types) Power<BaseGodPower>(m, t); });
		Run(0.05f);
		// The fixed capacities replace the single saved HEALING charge.
		Assert.Equal(new[] { 3, 2, 2, 3, 2, 3, 3 }, types.Select(t => Manager.GetNumberAvailableCharges(t)));
	}
}

/*
 * Boss-fight scene tests. Each test builds a small scene inside Engine.Build, advances time only
 * through Engine.Step and Run, and asserts on activeSelf flags, health, positions, colours and
 * saved records. The static helpers make bodies shaped like scene bodies (a Rigidbody2D root with
 * a Pawn child), inactive objects to configure before they wake, hits of a given DamageType and
 * one-frame key presses. On turns objects into activeSelf arrays so one Assert covers several.
 * Rates multiplies a one-step change by 60, so a step is treated as 1/60 s, and the assert ranges
 * allow for frame-sized errors.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static PlayerScene;

public class BossTests : GameTest
{
	// A body as scenes hold it: a Rigidbody2D root with a Pawn child.
	static Pawn Body(string name)
	{
		// Tests reach this root through pawn.transform.parent to tag it, move it or hang other
		// parts beside the Pawn.
		GameObject root = Make(name, null, typeof(Rigidbody2D));
		return Make("Pawn", root.transform, typeof(Pawn)).GetComponent<Pawn>();
	}

	static GameObject Off(string name, Transform parent = null)
	{
		// Deactivated right after creation, so components added later do not run their enable
		// logic until their fields are set and SetActive(true) is called.
		GameObject go = Make(name, parent);
		go.SetActive(false);
		return go;
	}

	static T Add<T>(string name, Transform parent = null) where T : Component => Make(name, parent, typeof(T)).GetComponent<T>();

	/// <summary>
	/// Every hit has zero direction, zero extra value and a null source pawn. Only the type and
	/// amount vary, and the amount is 10 when none is given.
	/// </summary>
	static void Hit(Pawn pawn, DamageType type, float damage = 10) => pawn.ApplyDamage(new DamageDefine(type, damage, Vector2.zero, 0f, null));

	static void Press(KeyCode key)
	{
		// The key is down for exactly one step and up again before the next, so a component
		// polling input sees one press and not a held key.
		Input.SetKey(key, true);
		Engine.Step();
		Input.SetKey(key, false);
	}

	/// <summary>
	/// The result follows the order of the arguments, so an Assert can compare the whole set
	/// against a bool literal.
	/// </summary>
	static bool[] On(params GameObject[] objects) => objects.Select(o => o.activeSelf).ToArray();

	[Fact]
	public void PhasesFollowHealthAndFireTheTriggersOfThePhasesPassedOver()
	{
		Pawn boss = null;
		var phases = new GameObject[3];
		var triggers = new GameObject[3];
		Engine.Build(() =>
		{
			boss = Body("Boss");
			PhaseManager manager = Add<PhaseManager>("Phases", boss.transform.parent);
			manager._phases = new List<PhaseManager.PhaseDefine>();
			manager._phaseTriggers = new List<PhaseManager.PhaseTriggerDefine>();
			// The ratios are out of list order, with the full-health phase at index 1, so the
			// asserts only pass if the manager picks phases by ratio and not by position.
			float[] ratios = { 0.6f, 1f, 0.3f };
			for (int i = 0; i < 3; i++)
			{
				phases[i] = Make("Phase", manager.transform);
				// Triggers start inactive at the scene root, outside the manager's hierarchy.
				triggers[i] = Off("Trigger");
				manager._phases.Add(new PhaseManager.PhaseDefine { phaseObject = phases[i], healthRatio = ratios[i] });
				// Each trigger list ends in a null slot, so firing a phase's triggers has to pass
				// over null entries without failing.
				manager._phaseTriggers.Add(new PhaseManager.PhaseTriggerDefine { phaseObject = phases[i], triggerObjects = new[] { triggers[i], null } });
			}
		});
		// One step lets the manager start before health is read.
		Engine.Step();
		// The fight opens on the full-health phase, and fires nothing.
		Assert.Equal(new[] { false, true, false }, On(phases));
		Assert.Equal(new[] { false, false, false }, On(triggers));
		// 20 damage leaves 80% health, still above 0.6, so the full-health phase stays on.
		Hit(boss, DamageType.THORA_NORMAL_ATTACK, 20);
		Assert.Equal(new[] { false, true, false }, On(phases));
		// 5% skips the 0.6 phase: the triggers of both phases left fire, not those of the one entered.
		Hit(boss, DamageType.THORA_NORMAL_ATTACK, 75);
		Assert.Equal(new[] { false, false, true }, On(phases));
		Assert.Equal(new[] { true, true, false }, On(triggers));
	}

	[Fact]
	public void SummonsPlaceShuffledBossesInRangeOneByOneAndTheRavenFliesTowardTheObjective()
	{
		OdinJotunSummonManager summoner = null;
		OdinStartJotunSummonOnEnable start = null;
		GameObject allow = null, raven = null;
		GameObject[] bosses = null;
		Engine.Build(() =>
		{
			GameObject player = Make("Player");
			summoner = Add<OdinJotunSummonManager>("Summoner");
			// The player is the summoner's one target and sits at the origin, so the distance to
			// each summon location is just its y value.
			summoner._target = summoner.gameObject.AddComponent<ObjectTarget>();
			summoner._target._targets = new[] { player };
			bosses = new[] { Off("A"), Off("B"), Off("C") };
			summoner._jotunSummons = bosses.ToArray();
			// The asserts below accept only bosses at 15, 30 and 45, so the locations at 5 and 60
			// lie outside the range the summoner draws from.
			summoner._summonLocations = new[] { 5f, 15f, 30f, 45f, 60f }.Select(y =>
			{
				GameObject at = Make("At");
				at.transform.position = new Vector3(0, y, 0);
				return at;
			}).ToArray();
			// Start is built inactive, and enabling it asks the summoner for _nbSummons bosses.
			start = Off("Start").AddComponent<OdinStartJotunSummonOnEnable>();
			start._manager = summoner;
			start._nbSummons = 2;
			// Enabling Allow reopens summoning after a round has run.
			allow = Off("Allow");
			allow.AddComponent<OdinAllowSummonOnEnable>()._manager = summoner;
			// The raven part of this test needs a main camera carrying tk2dCamera; the tag is what
			// marks it as main.
			Make("Camera", null, typeof(Camera), typeof(tk2dCamera)).tag = "MainCamera";
			TargetLocationsManager targets = Add<TargetLocationsManager>("Targets");
			// Done is inactive at (40, 0) and Shrine is active at (0, 40). The raven climbs
			// straight up, so it heads for the active one.
			targets._targetLocations = new[] { Off("Done"), Make("Shrine") };
			targets._targetLocations[0].transform.position = new Vector3(40, 0, 0);
			targets._targetLocations[1].transform.position = new Vector3(0, 40, 0);
			raven = Make("Raven", null, typeof(OdinRaven));
			// 20 units per second, which sets the positions checked after Tab.
			raven.GetComponent<OdinRaven>()._ravenSpeed = 20;
			Make("Sprite", raven.transform, typeof(tk2dSprite));
		});
		start.gameObject.SetActive(true);
		Engine.Step();
		// After one step a single boss is out: a round places its bosses one at a time.
		Assert.Single(bosses, b => b.activeSelf);
		// 1.05 s later the second of the two requested bosses has appeared.
		Run(1.05f);
		GameObject[] summoned = bosses.Where(b => b.activeSelf).ToArray();
		Assert.Equal(2, summoned.Length);
		Assert.All(summoned, b => Assert.Contains(b.transform.position.y, new[] { 15f, 30f, 45f }));
		Assert.NotEqual(summoned[0].transform.position, summoned[1].transform.position);
		// Closed until re-allowed; then a request for 5 is capped by the 3 bosses and 3 locations in range.
		start._nbSummons = 5;
		start.gameObject.SetActive(false);
		start.gameObject.SetActive(true);
		Run(3f);
		Assert.Equal(2, bosses.Count(b => b.activeSelf));
		allow.SetActive(true);
		start.gameObject.SetActive(false);
		start.gameObject.SetActive(true);
		Run(3f);
		// All three bosses now stand on distinct in-range locations, with each height used once.
		Assert.Equal(new[] { 15f, 30f, 45f }, bosses.Select(b => b.transform.position.y).OrderBy(y => y));

		// The raven's sprite child is shown only while it flies.
		GameObject sprite = raven.transform.GetChild(0).gameObject;
		Assert.False(sprite.activeSelf);
		Press(KeyCode.Tab);
		// From just off the bottom of the screen, up toward the shrine, the active objective.
		Assert.True(sprite.activeSelf);
		// One step after Tab the raven has moved 20 × 1/60 ≈ 0.33 up from -6.
		Near(new Vector2(0, -6 + 20 / 60f), raven.transform.position);
		Run(0.4f);
		Assert.True(sprite.activeSelf);
		// 24 more steps (0.4 s) add 8 units: -6 + 0.33 + 8 ≈ 2.33.
		Near(new Vector2(0, 2.33f), raven.transform.position, 0.1f);
		Run(0.3f);
		// The sprite is hidden again 0.3 s later, well before the raven could cover the rest of
		// the way to y 40 at 20 units per second.
		Assert.False(sprite.activeSelf);
	}

	[Fact]
	public void BlindHitsLightOrbsOnceAndAllLitOpenTheSwitchAndReArmAfterTheDelay()
	{
		var orbs = new StormLightningOrb[2];
		GameObject door = null;
		Pawn boss = null;
		Transform cloud = null;
		Engine.Build(() =>
		{
			StormLightningOrbsManager manager = Add<StormLightningOrbsManager>("Orbs");
			for (int i = 0; i < 2; i++)
			{
				orbs[i] = Add<StormLightningOrb>("Orb", manager.transform);
				Make("Pawn", orbs[i].transform, typeof(Pawn));
				// Each orb's spawner starts inactive and is on while the orb is lit. After
				// lighting, an orb can be lit again only once its 1 s delay has passed.
				orbs[i]._spawner = Off("Spawner", orbs[i].transform);
				orbs[i]._reactivateDelay = 1f;
			}
			manager._orbs = orbs;
			door = Off("Door");
			StormLightningOrbSwitch orbSwitch = Add<StormLightningOrbSwitch>("Switch");
			orbSwitch._orbManager = manager;
			// The door is what the switch turns on once every orb is lit.
			orbSwitch._objectsToActivate.Add(door);
			boss = Body("Boss");
			cloud = Make("Cloud").transform;
			StormClouds clouds = Add<StormClouds>("Clouds");
			clouds._bossPawn = boss;
			// The cloud's turn speed follows the boss's health, between 10 and 100 degrees per
			// second.
			clouds._clouds.Add(new StormClouds.RotatingCloudSetup { cloudTransform = cloud, minRotationSpeed = 10, maxRotationSpeed = 100 });
		});
		Engine.Step();
		// The hit targets are the Pawn children created above, one per orb.
		Pawn[] pawns = orbs.Select(o => o.GetComponentInChildren<Pawn>()).ToArray();
		int lit = 0;
		orbs[0].Triggered += () => lit++;
		// A normal attack lights nothing; the orbs react to BLIND hits.
		Hit(pawns[0], DamageType.THORA_NORMAL_ATTACK);
		Assert.False(orbs[0]._spawner.activeSelf);
		Hit(pawns[0], DamageType.BLIND);
		Hit(pawns[0], DamageType.BLIND);
		// Two blind hits in a row light the orb only once, so Triggered fires one time.
		Assert.Equal(1, lit);
		Assert.Equal(new[] { true, false, false }, On(orbs[0]._spawner, orbs[1]._spawner, door));
		Hit(pawns[1], DamageType.BLIND);
		// With both orbs lit, the switch opens the door and both spawners go off.
		Assert.Equal(new[] { false, false, true }, On(orbs[0]._spawner, orbs[1]._spawner, door));
		Hit(pawns[1], DamageType.BLIND);
		// A blind hit on a lit orb within its delay does nothing.
		Assert.False(orbs[1]._spawner.activeSelf);
		Run(1.05f);
		Hit(pawns[1], DamageType.BLIND);
		// After the 1 s _reactivateDelay, the same hit lights the orb again.
		Assert.True(orbs[1]._spawner.activeSelf);

		// The clouds turn at the minimum speed at full health, halfway between at half health.
		float angle = cloud.eulerAngles.z;
		Run(1f);
		Assert.InRange(cloud.eulerAngles.z - angle, 9.5f, 10.5f);
		boss.health = 50;
		Run(1f);
		// 50 health is halfway, giving 10 + (100 - 10) / 2 = 55 degrees in that second. With the
		// first second's 10 the total is 65.
		Assert.InRange(cloud.eulerAngles.z - angle, 64.5f, 65.5f);
	}

	static GameObject Effect(string name)
	{
		// Tests read the material's alpha and texture offset, so each effect gets its own new
		// material.
		GameObject effect = Make(name, null, typeof(MeshRenderer), typeof(AnimateUV));
		effect.GetComponent<Renderer>().sharedMaterial = new Material();
		return effect;
	}

	static GameObject WindZone(FreezingWind wind, FreezingWindZone.FreezingZoneType type, float x, float size)
	{
		// Built inactive and switched on only after collider size, type and wind are set, so the
		// zone wakes fully configured.
		GameObject zone = Off("Zone", wind.transform);
		zone.transform.position = new Vector3(x, 0, 0);
		// A square of side size centred at x: the danger zone spans -5 to 5 and the safe zone 2 to
		// 4.
		zone.AddComponent<BoxCollider2D>().size = new Vector2(size, size);
		FreezingWindZone windZone = zone.AddComponent<FreezingWindZone>();
		windZone._zoneType = type;
		windZone._freezingWind = wind;
		zone.SetActive(true);
		return zone;
	}

	[Fact]
	public void FreezingGustHurtsThePlayerInDangerButNotInSafetyAndTheSnowFollowsThePlayer()
	{
		FreezingWind wind = null;
		GameObject player = null, safe = null, snow = null, gust = null;
		var hits = new List<DamageDefine>();
		Engine.Build(() =>
		{
			Make("Camera", null, typeof(Camera)).tag = "MainCamera";
			Make("Music", null, typeof(MusicManager));
			Pawn pawn = Body("Player");
			pawn.Damaged += hits.Add;
			player = pawn.transform.parent.gameObject;
			player.tag = "Player";
			wind = Add<FreezingWind>("Wind");
			// A gust runs a 1 s wind-up, 2 s of damage at 10 per second, then a 1 s wind-down.
			wind._windupTime = 1;
			wind._damageTime = 2;
			wind._winddownTime = 1;
			wind._damagePerSecond = 10;
			wind._snowFadeInTime = 2;
			wind._snowFadeOutTime = 1;
			wind._screenshake = Off("Shake").AddComponent<ScreenShake>();
			wind._sound = Off("Sound").AddComponent<ManagedMusic>();
			wind._sound.gameObject.AddComponent<AudioSource>();
			wind._snowEffects.Add(snow = Effect("Snow"));
			wind._windEffects.Add(gust = Effect("Gust"));
		});
		WindZone(wind, FreezingWindZone.FreezingZoneType.DANGER, 0, 10);
		safe = WindZone(wind, FreezingWindZone.FreezingZoneType.SAFE, 3, 2);
		float Alpha(GameObject fx) => fx.GetComponent<Renderer>().material.color.a;
		float Offset(GameObject fx) => fx.GetComponent<Renderer>().material.mainTextureOffset.x;
		// Reads ScreenShake's non-public _usedIntensity by reflection to get the current shake
		// strength.
		float Shake() => (float)typeof(ScreenShake).GetField("_usedIntensity", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(wind._screenshake);
		(float, float) Rates()
		{
			// The offset change over one step, times 60, gives a per-second scroll rate. The step
			// taken here also moves the test's clock on by 1/60 s.
			float s = Offset(snow), g = Offset(gust);
			Engine.Step();
			return ((Offset(snow) - s) * 60, (Offset(gust) - g) * 60);
		}
		// The player's Pawn, found through JotunUtil once the scene is built.
		Pawn health = JotunUtil.PlayerPawn;

		// Halfway through the wind-up: half rates and shake, no damage yet.
		Run(0.5f);
		// The sound and shake objects are already on during the wind-up.
		Assert.True(wind._sound.gameObject.activeSelf && wind._screenshake.gameObject.activeSelf);
		(float snowRate, float gustRate) = Rates();
		Assert.InRange(snowRate, 0.53f, 0.57f);
		Assert.InRange(gustRate, 0.49f, 0.52f);
		// A shake of 0.25 is half of the 0.5 it reaches in the damage phase.
		Assert.InRange(Shake(), 0.24f, 0.26f);
		Assert.Equal(100, health.health);
		Run(1f);
		// 0.5 s into the damage phase at 10 per second: 100 - 5 = 95.
		Assert.InRange(health.health, 94.5f, 95.5f);
		// The gust's hits are FREEZE hits carrying 7 as their first value.
		Assert.Equal((DamageType.FREEZE, 7f), (hits[0].type, hits[0].typeValues[0]));
		// Snow fades in over 2 s, so 1.5 s in it stands at 1.5 / 2 = 0.75.
		Assert.InRange(Alpha(snow), 0.73f, 0.77f);
		Assert.Equal(0.5f, Shake());
		// x 3 lies inside both the danger zone and the safe zone; safety wins and health holds.
		player.transform.position = new Vector3(3, 0, 0);
		Run(0.5f);
		Assert.InRange(health.health, 94.5f, 95.5f);
		safe.SetActive(false);
		Run(0.25f);
		// With the safe zone gone, 0.25 s at 10 per second takes 2.5 more, leaving 92.5.
		Assert.InRange(health.health, 92f, 93f);
		// Leaving stops the sound and the damage; the snow fades out.
		player.transform.position = new Vector3(20, 0, 0);
		Run(0.5f);
		Assert.False(wind._sound.gameObject.activeSelf);
		Assert.InRange(health.health, 92f, 93f);
		// The snow was fully in by now, and half of the 1 s fade-out leaves alpha 0.5.
		Assert.InRange(Alpha(snow), 0.48f, 0.52f);
		Run(1.5f);
		// By 4.25 s the 4 s gust is over: the snow has fully faded and the shake object is off.
		Assert.Equal(0, Alpha(snow));
		Assert.False(wind._screenshake.gameObject.activeSelf);
		(snowRate, gustRate) = Rates();
		// After the gust the snow keeps scrolling at 0.1 per second, while the gust texture stops.
		Assert.Equal((0.1f, 0f), ((float)System.Math.Round(snowRate, 3), gustRate));
	}

	[Fact]
	public void ThornGrowsByItsClipAndRetractsByTheReversedClipForTheHitsPause()
	{
		NatureThorn thorn = null;
		GameObject change = null;
		Engine.Build(() =>
		{
			thorn = Add<NatureThorn>("Thorn");
			GameObject sprite = Make("Sprite", thorn.transform, typeof(tk2dSprite));
			tk2dSpriteAnimation library = sprite.AddComponent<tk2dSpriteAnimation>();
			// Grow, with 4 frames, is first in the library and so is the animator's default clip;
			// Grow_idle loops.
			library.clips = new[] { Clip("Grow", 4), Loop("Grow_idle") };
			sprite.AddComponent<tk2dSpriteAnimator>().Library = library;
			Make("Pawn", thorn.transform, typeof(Pawn));
			// Root is a looping sound, heard while the thorn moves.
			Add<AudioManager>("Sounds", thorn.transform)._sounds = new[] { new AudioManager.Sound { _name = "Root", _loop = true } };
			change = Off("Change");
			// Enabling this component pushes the grow and retract rates onto the listed thorns.
			ChangeNatureThornProperties properties = change.AddComponent<ChangeNatureThornProperties>();
			properties._thorns = new[] { thorn };
			properties._growRate = 1;
			properties._retractRate = 2;
		});
		Engine.Step();
		tk2dSpriteAnimator animator = thorn.GetComponentInChildren<tk2dSpriteAnimator>();
		Pawn pawn = thorn.GetComponentInChildren<Pawn>();
		// Before the change the thorn rests on its idle loop.
		Assert.Equal("Grow_idle", animator.CurrentClip.name);
		change.SetActive(true);
		Engine.Step();
		AudioSource root = thorn.GetComponentInChildren<AudioSource>();
		Assert.True(animator.IsPlaying(animator.DefaultClip) && root.isPlaying);
		// With grow rate 1 the grow clip plays at 10 fps; the retract rate of 2 later gives 20.
		Assert.Equal(10, animator.ClipFps);
		Run(0.5f);
		// 4 frames at 10 fps take 0.4 s, so by 0.5 s both the clip and the looping sound have
		// stopped.
		Assert.False(animator.Playing || root.isPlaying);

		Hit(pawn, DamageType.THORA_CHARGED_ATTACK);
		Engine.Step();
		Assert.NotSame(animator.DefaultClip, animator.CurrentClip);
		// The retract clip is a new clip holding the grow frames in reverse, not the default clip
		// played backward.
		Assert.Equal(new[] { 3, 2, 1, 0 }, animator.CurrentClip.frames.Select(f => f.spriteId));
		Assert.True(animator.Playing && root.isPlaying);
		Assert.Equal(20, animator.ClipFps);
		// A normal hit does not shorten the long pause of a charged one.
		Run(1f);
		Hit(pawn, DamageType.THORA_NORMAL_ATTACK);
		Run(2.8f);
		// 3.8 s after the charged hit, the thorn is still waiting.
		Assert.False(animator.Playing);
		Run(0.3f);
		// By 4.1 s it is growing again on the default clip.
		Assert.True(animator.IsPlaying(animator.DefaultClip));
		Run(0.5f);
		Hit(pawn, DamageType.THORA_NORMAL_ATTACK);
		Engine.Step();
		Assert.NotSame(animator.DefaultClip, animator.CurrentClip);
		Run(0.15f);
		// A normal hit alone brings the grow back within about 0.17 s.
		Assert.True(animator.IsPlaying(animator.DefaultClip));
		// A god power gives the long pause too.
		Run(0.5f);
		Hit(pawn, DamageType.GOD_POWER);
		Run(3.8f);
		Assert.False(animator.Playing);
		Run(0.3f);
		Assert.True(animator.IsPlaying(animator.DefaultClip));
	}

	[Fact]
	public void FallingRockShadowDarkensAndShrinksThenTheRockLandsAndIsRemoved()
	{
		FallingRock rock = null;
		SpriteRenderer shadow = null;
		Engine.Build(() =>
		{
			rock = Add<FallingRock>("FallingRock");
			rock.transform.position = new Vector3(5, 0, 0);
			// The rock falls for 1 s, and the shadow starts at scale 2 and shrinks as the rock
			// comes down.
			rock._fallTime = 1;
			shadow = Add<SpriteRenderer>("Shadow", rock.transform);
			shadow.transform.localScale = Vector3.one * 2;
			rock._shadowObject = shadow.gameObject;
			rock._rockObject = Make("Rock", rock.transform);
			Make("Pawn", rock._rockObject.transform, typeof(Pawn));
			Make("HitBox", rock._rockObject.transform, typeof(BoxCollider2D));
		});
		Transform stone = rock._rockObject.transform;
		// Child 1 of the stone is the hit box, made after the Pawn. It stays off while the rock is
		// in the air.
		GameObject hitBox = stone.GetChild(1).gameObject;
		Run(0.25f);
		Assert.InRange(shadow.color.a, 0.33f, 0.4f);
		// A quarter of the way through, the stone is near y 8.5 and the shadow is about a third
		// opaque.
		Assert.InRange(stone.position.y, 8.3f, 8.8f);
		Assert.False(hitBox.activeSelf);
		Run(0.5f);
		Assert.InRange(shadow.color.a, 0.84f, 0.88f);
		Assert.InRange(shadow.transform.localScale.x, 1f, 1.2f);
		Assert.InRange(stone.position.y, 3.3f, 3.7f);
		Run(0.27f);
		// Just past 1 s the rock has landed: the hit box is on, its own Pawn is dead, the stone is
		// at y 0 and the shadow at scale 0.3.
		Assert.True(hitBox.activeSelf);
		Assert.Equal(0, stone.GetComponentInChildren<Pawn>().health);
		Assert.Equal((0f, 0.3f), (stone.position.y, shadow.transform.localScale.x));
		Assert.True(shadow.enabled);
		Run(0.25f);
		// The shadow renderer goes off 0.25 s after landing.
		Assert.False(shadow.enabled);
		Run(3.5f);
		Assert.True(rock != null);
		Run(0.5f);
		// Unity's == reports a destroyed object as null, so the rock is removed between 4.77 and
		// 5.27 s.
		Assert.True(rock == null);
	}

	[Fact]
	public void LootPillarRestsInvulnerableAtZeroThenComesBackOnceAndRegrows()
	{
		LootPillar pillar = null;
		Pawn pawn = null;
		Engine.Build(() =>
		{
			pillar = Add<LootPillar>("Pillar");
			pawn = pillar._pawn = Add<Pawn>("Pawn", pillar.transform);
			// Three runes, which light as the pillar takes damage.
			pillar._runeSprites = new[] { 0, 1, 2 }.Select(i => Add<SpriteRenderer>("Rune", pillar.transform)).ToArray();
			// The pillar stays at zero for 2 s before it comes back.
			pillar._desactivateTime = 2;
		});
		Color[] Runes() => pillar._runeSprites.Select(r => r.color).ToArray();
		Engine.Step();
		// At full health every rune is clear.
		Assert.Equal(new[] { Color.clear, Color.clear, Color.clear }, Runes());
		Hit(pawn, DamageType.THORA_NORMAL_ATTACK, 60);
		Engine.Step();
		// 60 damage lights two of the three runes.
		Assert.Equal(new[] { Color.white, Color.white, Color.clear }, Runes());
		Run(1f);
		// From 40 the health regrows about 10 per second, to around 50 after 1 s.
		Assert.InRange(pawn.health, 50f, 50.5f);
		Hit(pawn, DamageType.THORA_NORMAL_ATTACK, 100);
		Run(1.9f);
		Hit(pawn, DamageType.THORA_NORMAL_ATTACK);
		// 1.9 s after falling to zero, a hit still finds the pillar invulnerable at zero with all
		// runes clear.
		Assert.True(pawn.isInvulnerable);
		Assert.Equal(0, pawn.health);
		Assert.Equal(new[] { Color.clear, Color.clear, Color.clear }, Runes());
		Run(0.2f);
		Assert.False(pawn.isInvulnerable);
		// Past the 2 s it is back at full health and can be hit again.
		Assert.Equal(100, pawn.health);
		// Back once: a hit now stays, and the health regrows from there.
		Hit(pawn, DamageType.THORA_NORMAL_ATTACK, 30);
		Engine.Step();
		Assert.InRange(pawn.health, 70f, 70.5f);
		Run(1f);
		// From 70, one second of regrowth gives 80.
		Assert.InRange(pawn.health, 80f, 80.5f);
	}

	[Fact]
	public void SwarmShowsForItsDurationOnEachBossSwarmEventWhileTheBossLives()
	{
		// The boss is a player-style object tagged Jotun whose behaviour loops Swarm, a clip that
		// raises JOTUN_SWARM on frame 1.
		GameObject boss = MakePlayer(new[] { Loop("Swarm", (1, "JOTUN_SWARM")) }, p =>
		{
			p.tag = "Jotun";
			p.Get<BaseBehaviour>()._animationName = "Swarm";
		}, typeof(BaseBehaviour));
		GameObject swarm = null;
		Engine.Build(() =>
		{
			swarm = Off("Swarm");
			SwarmToggle toggle = Add<SwarmToggle>("Toggle");
			toggle._swarmObject = swarm;
			toggle._pawn = boss.Get<Pawn>();
			// Each event shows the swarm for 0.25 s.
			toggle._swarmDuration = 0.25f;
		});
		// The 4-frame loop at 10 fps raises the event at about 0.1, 0.5 and 0.9 s.
		Run(0.2f);
		Assert.True(swarm.activeSelf);
		Run(0.25f);
		// The event at 0.1 s plus 0.25 s gives 0.35 s, so by 0.45 s the swarm is hidden.
		Assert.False(swarm.activeSelf);
		Run(0.15f);
		// The event at 0.5 s shows it again.
		Assert.True(swarm.activeSelf);
		boss.Get<Pawn>().health = 0;
		Run(0.6f);
		// With the boss dead, the event at 0.9 s no longer shows it.
		Assert.False(swarm.activeSelf);
	}

	[Fact]
	public void SwitchAppliesItsStartStateTogglesAndTurnsItselfOffAfterItsDelay()
	{
		BaseSwitch lever = null;
		GameObject lit = null, dark = null;
		int changes = 0;
		Engine.Build(() =>
		{
			lit = Off("Lit");
			dark = Make("Dark");
			lever = Add<BaseSwitch>("Switch");
			lever._enableWhenActive = new[] { lit };
			lever._enableWhenInactive = new[] { dark };
			lever._startActive = true;
			lever._autoTurnOffDelay = 1;
			lever.SwitchChanged += () => changes++;
		});
		Engine.Step();
		// Applying the start state counts as the first change.
		Assert.Equal((true, true, false, 1), (lever.isActive, lit.activeSelf, dark.activeSelf, changes));
		// Each turn-on restarts the delay.
		Run(0.6f);
		lever.ToggleSwitch(true);
		Run(0.6f);
		// 1.2 s after the start but only 0.6 s after the last turn-on, the switch is still on.
		Assert.Equal((true, true, false, 2), (lever.isActive, lit.activeSelf, dark.activeSelf, changes));
		Run(0.5f);
		// 1.1 s after the last turn-on the delay has run out, and turning off is the third change.
		Assert.Equal((false, false, true, 3), (lever.isActive, lit.activeSelf, dark.activeSelf, changes));
		// A delay of 0 means the switch never turns itself off.
		lever._autoTurnOffDelay = 0;
		lever.ToggleSwitch(true);
		Run(2f);
		Assert.True(lever.isActive);
		lever.ToggleSwitch(false);
		// Turning on and then off are changes 4 and 5.
		Assert.Equal((false, false, true, 5), (lever.isActive, lit.activeSelf, dark.activeSelf, changes));
	}

	[Fact]
	public void ZoneObjectsShowInTheirZonesAndTheDefaultComesBackWhenNoneIsShown()
	{
		ZoneObjectManager zones = null;
		GameObject player = null;
		Engine.Build(() =>
		{
			zones = Add<ZoneObjectManager>("Zones");
			zones._defaultObject = Make("Default");
			// Two 4x4 trigger zones centred at 0 and 3, overlapping between 1 and 2.
			foreach (float x in new[] { 0f, 3f })
			{
				BoxCollider2D area = Add<BoxCollider2D>("Zone");
				area.isTrigger = true;
				area.size = new Vector2(4, 4);
				area.transform.position = new Vector3(x, 0, 0);
				zones._zoneObjectPairs.Add(new ZoneObjectManager.ColliderObjectPair { collider = area, gameObject = Off("Shown") });
			}
			// The player carries a Rigidbody2D and a collider so that its trigger contacts
			// register.
			player = Make("Player", null, typeof(Rigidbody2D), typeof(BoxCollider2D));
			player.transform.position = new Vector3(-10, 0, 0);
		});
		void At(float x, params bool[] shown)
		{
			player.transform.position = new Vector3(x, 0, 0);
			Engine.Step();
			// One step after each move. The order is zone 0's object, zone 1's object, then the
			// default.
			Assert.Equal(shown, On(zones._zoneObjectPairs[0].gameObject, zones._zoneObjectPairs[1].gameObject, zones._defaultObject));
		}
		At(-10, false, false, true);
		At(0, true, false, false);
		// Inside both zones, both objects show and the default stays hidden.
		At(1.5f, true, true, false);
		At(4, false, true, false);
		At(10, false, false, true);
	}

	static ValhallaStatBox StatBox(ValhallaBoss type)
	{
		// Built inactive so the text fields are in place before the box fills them on enable.
		GameObject go = Off("Box");
		ValhallaStatBox box = go.AddComponent<ValhallaStatBox>();
		box._bossType = type;
		box._damageText = Add<Text>("Damage", go.transform);
		box._timeText = Add<Text>("Time", go.transform);
		box._nbPowerText = Add<Text>("Powers", go.transform);
		go.SetActive(true);
		return box;
	}

	/// <summary>
	/// The damage, time and power-count texts, separated by spaces.
	/// </summary>
	static string Shown(ValhallaStatBox box) => $"{box._damageText.text} {box._timeText.text} {box._nbPowerText.text}";

	/// <summary>
	/// True only when all three texts are yellow, the mark of a new best.
	/// </summary>
	static bool Yellow(ValhallaStatBox box) => new[] { box._damageText, box._timeText, box._nbPowerText }.All(t => t.color == Color.yellow);

	// The other five bosses' records, as earlier fights left them.
	static SaveGame Records(float damage, float time)
	{
		// Sets the Valhalla-mode flag to false on the current save, then fills the other bosses'
		// fields by reflection, since the field names are built from each boss name.
		SaveGame save = SaveManager.GetInstance().currentSaveGame;
		save.AddFlag(JotunFlag.VALHALLA_MODE_ACTIVATED, false);
		foreach (string boss in new[] { "Loot", "Winter", "Storm", "Fire", "Odin" })
		{
			typeof(SaveGame).GetField("damageTaken" + boss).SetValue(save, damage);
			typeof(SaveGame).GetField("time" + boss).SetValue(save, time);
			typeof(SaveGame).GetField("power" + boss).SetValue(save, 0);
		}
		return save;
	}

	// A player who uses a god power on L, and the Nature boss whose fight the recorder keeps.
	static (Pawn, ValhallaStatRecorder) ValhallaFight()
	{
		// The power behaviour plays Power, a 2-frame clip, for a HEALING god power placed under a
		// Powers child that holds a GodPowersManager.
		MakePlayer(new[] { Clip("Power", 2) }, p =>
		{
			p.Get<PlayerPowerBehaviour>()._animationName = "Power";
			BaseGodPower heal = Child(Child(p, "Powers"), "Heal").AddComponent<BaseGodPower>();
			heal.transform.parent.gameObject.AddComponent<GodPowersManager>();
			heal._type = GodPowerType.HEALING;
			heal._powerAnimation = "Power";
		}, typeof(PlayerPowerBehaviour));
		ValhallaStatRecorder recorder = null;
		Engine.Build(() =>
		{
			recorder = Add<ValhallaStatRecorder>("Stats");
			// The recorder follows a separate boss body, and its fight is saved under the Nature
			// fields.
			recorder._bossPawn = Body("Jotun");
		});
		return (recorder._bossPawn, recorder);
	}

	/// <summary>
	/// True only when the Steam call succeeds and reports the achievement as unlocked.
	/// </summary>
	static bool Achieved(string name) => Steamworks.SteamUserStats.GetAchievement(name, out bool done) && done;

	[Fact]
	public void ValhallaFightRecordsItsBestStatsWithMarksAwardsAndShowsThem()
	{
		// Before any records, the box shows dashes.
		Assert.Equal("-- -- --", Shown(StatBox(ValhallaBoss.LOOT)));
		// The earlier Nature best is 12 damage, 100 s and 2 powers; the new fight beats all three.
		SaveGame save = Records(0, 125.7f);
		(save.damageTakenNature, save.timeNature, save.powerNature) = (12f, 100f, 2);
		(Pawn jotun, ValhallaStatRecorder recorder) = ValhallaFight();
		Pawn player = JotunUtil.PlayerPawn;
		Run(1f);
		jotun.isInvulnerable = true;
		// The second second passes with the boss invulnerable.
		Run(1f);
		jotun.isInvulnerable = false;
		// 0.3 lost, healed, 0.1 lost: 0.4 taken, which rounds to no damage.
		Hit(player, DamageType.THORA_NORMAL_ATTACK, 0.3f);
		player.health += 0.3f;
		Hit(player, DamageType.THORA_NORMAL_ATTACK, 0.1f);
		Press(KeyCode.L);
		Hit(jotun, DamageType.THORA_NORMAL_ATTACK, 100);
		// The kill makes the player invulnerable.
		Assert.True(player.isInvulnerable);
		// Two seconds ran but the time is about 1 s, so time while the boss is invulnerable is not
		// counted.
		Assert.InRange(save.timeNature, 1f, 1.05f);
		Assert.Equal((0.4f, 1), ((float)System.Math.Round(save.damageTakenNature, 4), save.powerNature));
		Assert.True(recorder.IsHighScoreDamage && recorder.IsHighScoreTime && recorder.IsHighScorePower);
		Assert.Equal((true, false), (Achieved("valhalla_no_damage"), Achieved("valhalla_no_power")));
		// The kill also writes the save file.
		Assert.True(File.Exists(Application.persistentDataPath + "/savegame.sav"));
		// Nothing more is counted after the kill.
		Run(1f);
		Press(KeyCode.L);
		Assert.Equal(1, recorder.NbPowerUsed);
		// The power count and kill time stay as they were at the kill.
		Assert.InRange(recorder.KillTime, 1f, 1.05f);

		ValhallaStatBox nature = StatBox(ValhallaBoss.NATURE), fight = StatBox(ValhallaBoss.NONE), loot = StatBox(ValhallaBoss.LOOT);
		// The NONE box shows the fight just recorded. Loot's 125.7 s shows as 2:05, with the part
		// second dropped.
		Assert.Equal(("1 0:01 1", "1 0:01 1", "0 2:05 0"), (Shown(nature), Shown(fight), Shown(loot)));
		// Nature and the current fight carry new-best marks, while Loot's time stays white.
		Assert.Equal((true, true, Color.white), (Yellow(nature), Yellow(fight), loot._timeText.color));
	}

	[Fact]
	public void FirstValhallaRecordIsStoredAsItIsWithoutMarks()
	{
		// Records fills only the other five bosses; Nature's fields are left as the save has them.
		SaveGame save = Records(5, 60);
		(Pawn jotun, ValhallaStatRecorder recorder) = ValhallaFight();
		Run(0.5f);
		Hit(JotunUtil.PlayerPawn, DamageType.THORA_NORMAL_ATTACK, 3);
		Hit(jotun, DamageType.THORA_NORMAL_ATTACK, 100);
		// A 0.5 s fight with 3 damage taken and no power used is stored as it is.
		Assert.InRange(save.timeNature, 0.5f, 0.52f);
		Assert.Equal((3f, 0), (save.damageTakenNature, save.powerNature));
		// The first record gets no marks, even though it is the best so far.
		Assert.False(recorder.IsHighScoreDamage || recorder.IsHighScoreTime || recorder.IsHighScorePower);
		// Using no power earns its achievement; taking 3 damage does not earn the no-damage one.
		Assert.Equal((false, true), (Achieved("valhalla_no_damage"), Achieved("valhalla_no_power")));
		// A worse fight after it keeps the best values.
		float time = save.timeNature;
		// A fresh recorder and boss start a second fight against the saved values.
		Object.Destroy(recorder.gameObject);
		Engine.Build(() => (recorder = Add<ValhallaStatRecorder>("Stats"))._bossPawn = jotun = Body("Jotun"));
		Run(1f);
		Hit(JotunUtil.PlayerPawn, DamageType.THORA_NORMAL_ATTACK, 5);
		Hit(jotun, DamageType.THORA_NORMAL_ATTACK, 100);
		// This fight is slower and costlier, so the stored 3 damage and the earlier time remain.
		Assert.Equal((3f, time, 0), (save.damageTakenNature, save.timeNature, save.powerNature));
		Assert.False(recorder.IsHighScoreDamage || recorder.IsHighScoreTime);
	}
}

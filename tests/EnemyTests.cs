using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static PlayerScene;
using Tk = tk2dSpriteAnimationClip;

public class EnemyTests : GameTest
{
	/// <summary>
	/// An enemy (not the player: layer 12, untagged) at a point, built as MakePlayer builds a character, with
	/// the behaviours and then an "Idle" NothingBehaviour; setup sets inspector values before Awake.
	/// </summary>
	static GameObject Enemy(float x, float y, tk2dSpriteAnimationClip[] clips, Action<GameObject> setup, params Type[] behaviours)
	{
		var types = new List<Type>(behaviours) { typeof(NothingBehaviour) };
		return MakePlayer(new List<tk2dSpriteAnimationClip>(clips) { Loop("Idle") }.ToArray(), p =>
		{
			(p.name, p.tag, p.layer) = ("Enemy", "Untagged", 12);
			p.transform.position = new Vector3(x, y);
			p.Get<NothingBehaviour>()._animationName = "Idle";
			setup(p);
		}, types.ToArray());
	}

	/// <summary>A target body at a point, that an ObjectTarget on it points at.</summary>
	static ObjectTarget Target(float x, float y)
	{
		GameObject t = Make("Target", null, typeof(Rigidbody2D), typeof(ObjectTarget));
		t.transform.position = new Vector3(x, y);
		t.GetComponent<ObjectTarget>()._targets = new[] { t };
		return t.GetComponent<ObjectTarget>();
	}

	static void Hit(GameObject e, DamageType type, float damage, Vector2 from, params float[] values) =>
		e.Get<Pawn>().ApplyDamage(new DamageDefine(type, damage, from, values, null));

	static Vector2 Pos(GameObject go) => go.transform.position;

	static Vector2 Facing(GameObject e) => e.Get<BehaviourManager>().lastActiveDirection;

	[Fact]
	public void FollowChasesInsideItsBandAndSwarmStopsWhenDisabled()
	{
		ObjectTarget target = Target(6, 0);
		void Set(FollowBehaviour f) => (f._animationName, f._target, f._distance, f._minDistance, f._speed) = ("Walk", target, 8f, 2f, 4f);
		GameObject e = Enemy(0, 0, new[] { Loop("Walk") }, p =>
		{
			Set(p.Get<FollowBehaviour>());
			p.Get<FollowBehaviour>()._pathfinder = p.AddComponent<BasePathfinder>();
		}, typeof(FollowBehaviour));
		GameObject s = Enemy(0, -3, new[] { Loop("Walk") }, p => Set(p.Get<SwarmBehaviour>()), typeof(SwarmBehaviour));
		Run(0.1f);
		Assert.Equal(("Walk", "Walk"), (e.Playing(), s.Playing()));
		Near(new Vector2(4, 0), e.Velocity());
		s.Get<SwarmBehaviour>().enabled = false;
		Run(1f);
		Assert.Equal(("Idle", "Idle"), (e.Playing(), s.Playing()));
		Near(new Vector2(4, 0), Pos(e), 0.1f);
		Near(Vector2.zero, e.Velocity() + s.Velocity());
		target.transform.position = new Vector3(13, 0);
		Run(0.1f);
		Assert.Equal("Idle", e.Playing());
		target.transform.position = new Vector3(10, 0);
		Run(0.1f);
		Assert.Equal("Walk", e.Playing());
	}

	[Fact]
	public void FlowingFollowTurnsAtItsCappedRateAndEvadeRunsToTheFarthestPoints()
	{
		ObjectTarget ahead = Target(25, 0), chaser = Target(3, 0);
		GameObject f = Enemy(20, 0, new[] { Loop("Walk") }, p =>
		{
			var flow = p.Get<FlowingFollowBehaviour>();
			(flow._animationName, flow._target, flow._distance, flow._speed, flow._turnSpeed) = ("Walk", ahead, 10f, 2f, 90f);
			p.Get<BehaviourManager>().lastActiveDirection = -Vector2.up;
		}, typeof(FlowingFollowBehaviour));
		Transform[] points = { Make("A").transform, Make("B").transform };
		(points[0].position, points[1].position) = (new Vector3(-6, 0), new Vector3(0, 6));
		GameObject e = Enemy(0, 0, new[] { Loop("Walk") }, p =>
		{
			var evade = p.Get<EvadeBehaviour>();
			(evade._animationName, evade._target, evade._distance, evade._speed, evade._evadePoints) = ("Walk", chaser, 12f, 4f, points);
		}, typeof(EvadeBehaviour));
		Run(0.5f);
		Assert.InRange(Vector2.Angle(-Vector2.up, f.Velocity()), 40f, 46f);
		Near(new Vector2(-4, 0), e.Velocity());
		Run(1.1f);
		Near(new Vector2(2.83f, 2.83f), e.Velocity());
		chaser.transform.position = new Vector3(30, 0);
		Run(0.1f);
		Assert.Equal("Idle", e.Playing());
	}

	[Fact]
	public void FleeEndsAfterItsWaypointsPatrolLoopsAndWanderersStayInTheirZone()
	{
		GameObject[] flight = { Make("W1"), Make("W2") }, round = { Make("P1"), Make("P2") };
		(flight[0].transform.position, flight[1].transform.position) = (new Vector3(3, 0), new Vector3(3, 3));
		(round[0].transform.position, round[1].transform.position) = (new Vector3(10, 0), new Vector3(12, 0));
		CircleCollider2D zone = Make("Zone", null, typeof(CircleCollider2D)).GetComponent<CircleCollider2D>();
		(zone.radius, zone.isTrigger, zone.transform.position) = (2f, true, new Vector3(0, -10));
		GameObject e = Enemy(0, 0, new[] { Loop("Run") }, p =>
		{
			var flee = p.Get<FleeBehaviour>();
			(flee._animationName, flee._wayPoints, flee._wayPointActivationDistance, flee._speed) = ("Run", flight, 0.5f, 3f);
		}, typeof(FleeBehaviour));
		GameObject g = Enemy(10, 0, new Tk[0], p => (p.Get<PatrolBehaviour>()._wayPoints, p.Get<PatrolBehaviour>()._speed) = (round, 2f), typeof(PatrolBehaviour));
		GameObject[] w = { Enemy(0, -10, new Tk[0], p => (p.Get<ZoneWanderBehaviour>()._zone, p.Get<ZoneWanderBehaviour>()._speed) = (zone, 3f), typeof(ZoneWanderBehaviour)),
			Enemy(0, -10, new Tk[0], p => (p.Get<FlowingWanderBehaviour>()._zone, p.Get<FlowingWanderBehaviour>()._speed, p.Get<FlowingWanderBehaviour>()._turnSpeed) = (zone, 3f, 90f), typeof(FlowingWanderBehaviour)) };
		Run(0.5f);
		Assert.Equal("Run", e.Playing());
		Near(new Vector2(3, 0), e.Velocity());
		Near(new Vector2(2, 0), g.Velocity());
		Run(1f);
		Near(new Vector2(-2, 0), g.Velocity());
		Assert.InRange(e.Velocity().y, 2.9f, 3f);
		Run(1f);
		Assert.Equal("Idle", e.Playing());
		Near(new Vector2(3, 2.5f), Pos(e), 0.1f);
		Near(new Vector2(2, 0), g.Velocity());
		int turns = 0;
		Vector2 last = w[0].Velocity(), flowing = w[1].Velocity();
		for (int i = 0; i < 600; i++)
		{
			Run(1 / 60f);
			Assert.All(w, o => Assert.InRange(Vector2.Distance(Pos(o), zone.transform.position), 0f, 2f));
			turns += Vector2.Angle(last, last = w[0].Velocity()) > 10 ? 1 : 0;
			Assert.InRange(Vector2.Angle(flowing, flowing = w[1].Velocity()), 0f, 1.6f);
		}
		Assert.InRange(turns, 5, 100);
	}

	[Fact]
	public void MoveToAlignHeadsForTheNearestAlignedPointPulledBackFromAWall()
	{
		ObjectTarget target = Target(0, 0);
		GameObject e = Enemy(4, 3, new[] { Loop("Walk") }, p =>
		{
			var align = p.Get<MoveToAlignBehaviour>();
			(align._animationName, align._target, align._distance, align._minDistance, align._speed) = ("Walk", target, 20f, 0.3f, 3f);
			(align._alignOn, align._avoidCollisionBy, align._collisionTypes) = (new List<Vector2> { Vector2.right, Vector2.up }, 1f, new List<LayerType> { LayerType.LEVEL_BOUNDS });
		}, typeof(MoveToAlignBehaviour));
		Run(0.1f);
		Near(new Vector2(0, -3), e.Velocity());
		GameObject wall = Make("Wall", null, typeof(BoxCollider2D));
		(wall.layer, wall.transform.position) = (8, new Vector3(3, 0));
		Run(2f);
		Near(new Vector2(1.5f, 0), Pos(e), 0.3f);
		Near(Vector2.zero, e.Velocity());
	}

	static GameObject Jumper(ObjectTarget target, params Type[] above) => Enemy(0, 0,
		new[] { Loop("JumpStart", (1, "JumpStart")), Loop("JumpEnd"), Clip("Land", 3), Clip("Knock", 2) }, p =>
		{
			var jump = p.Get<JumpAttackBehaviour>();
			(jump._targetObject, jump._range, jump._cooldown, jump._jumpHeight, jump._transitionTime, jump._aboveTime) = (target, 10f, 5f, 5f, 0.3f, 0.3f);
			(jump._jumpStartAnimation, jump._jumpEndAnimation, jump._landAnimation) = ("JumpStart", "JumpEnd", "Land");
			(jump._shadow = Child(p, "Shadow")).AddComponent<tk2dSprite>();
			jump._shadow.SetActive(false);
			(jump._boundCollider = Child(p, "Bound").AddComponent<CircleCollider2D>()).radius = 1f;
			if (above.Length > 0) p.Get<BaseBehaviour>()._animationName = "Knock";
		}, new List<Type>(above) { typeof(JumpAttackBehaviour) }.ToArray());

	[Fact]
	public void JumpAttackRisesHoldsAndLandsOnTheLedTargetOffAWall()
	{
		ObjectTarget target = Target(4, 0);
		target.GetComponent<Rigidbody2D>().velocity = new Vector2(1, 0);
		Make("Wall", null, typeof(BoxCollider2D)).transform.position = new Vector3(11, 0);
		GameObject e = Jumper(target);
		JumpAttackBehaviour jump = e.Get<JumpAttackBehaviour>();
		Run(0.05f);
		Assert.Equal(("JumpStart", false, false), (e.Playing(), jump._shadow.activeSelf, jump._boundCollider.gameObject.activeSelf));
		Assert.Equal(Vector2.right, Facing(e));
		Run(0.3f);
		Assert.Equal((0f, true, true), (Pos(e).x, jump._shadow.activeSelf, jump._shadow.GetComponent<tk2dSprite>().FlipX));
		Assert.InRange(Pos(e).y, 3f, 4.9f);
		Run(0.25f);
		Near(new Vector2(0, 5), Pos(e));
		Run(0.2f);
		Assert.Equal("JumpEnd", e.Playing());
		Assert.InRange(Pos(e).y, 0.1f, 4.9f);
		Run(0.3f);
		Assert.Equal(("Land", false), (e.Playing(), jump._shadow.activeSelf));
		Near(new Vector2(9.5f, 0), Pos(e));
		Near(new Vector2(9.5f, 0), jump._shadow.transform.position);
		Run(0.4f);
		Assert.Equal(("Idle", true), (e.Playing(), jump._boundCollider.gameObject.activeSelf));
		Assert.Equal(-Vector2.up, Facing(e));
	}

	[Fact]
	public void JumpAttackRefusesInterruptionOnlyMidAir()
	{
		GameObject e = Jumper(Target(4, 0), typeof(KnockbackBehaviour));
		Run(0.4f);
		Hit(e, DamageType.KNOCKBACK, 0f, new Vector2(-1, 0), 2f, 0.2f);
		Run(0.5f);
		Assert.Equal("JumpEnd", e.Playing());
		Assert.InRange(Pos(e).y, 0.1f, 4.9f);
		Run(0.15f);
		Assert.Equal("Knock", e.Playing());
		for (int i = 0; i < 400 && e.Playing() != "JumpStart"; i++) Run(1 / 60f);
		Hit(e, DamageType.KNOCKBACK, 0f, new Vector2(-1, 0), 2f, 0.2f);
		Run(1 / 60f);
		Assert.Equal("Knock", e.Playing());
	}

	[Fact]
	public void SlamLookAtAndFrostBreathAttacksFaceTheirTargets()
	{
		ObjectTarget slamAt = Target(3, 0), lookAt = Target(20, 3), frostAt = Target(43, 0);
		GameObject slam = Enemy(0, 0, new[] { Clip("Slam", 3), Clip("SlamOut", 2) }, p =>
			(p.Get<SlamBehaviour>()._animationName, p.Get<SlamBehaviour>()._slamAnimOut, p.Get<SlamBehaviour>()._targetObject, p.Get<SlamBehaviour>()._range, p.Get<SlamBehaviour>()._cooldown)
				= ("Slam", "SlamOut", slamAt, 5f, 5f), typeof(SlamBehaviour));
		GameObject look = Enemy(20, 0, new[] { Clip("Breath", 6, (2, "StartLookAt")) }, p =>
			(p.Get<LookAtAttackTargetBehaviour>()._animationName, p.Get<LookAtAttackTargetBehaviour>()._targetObject, p.Get<LookAtAttackTargetBehaviour>()._range,
				p.Get<LookAtAttackTargetBehaviour>()._cooldown, p.Get<LookAtAttackTargetBehaviour>()._addRandomCooldown) = ("Breath", lookAt, 5f, 0.5f, 0.5f), typeof(LookAtAttackTargetBehaviour));
		GameObject frost = Enemy(40, 0, new[] { Clip("Frost", 10), Clip("Knock", 2) }, p =>
		{
			(p.Get<FrostBreathBehaviour>()._animationName, p.Get<FrostBreathBehaviour>()._targetObject, p.Get<FrostBreathBehaviour>()._range) = ("Frost", frostAt, 5f);
			p.Get<KnockbackBehaviour>()._animationName = "Knock";
			for (int x = 2; x <= 4; x += 2) Child(p.Get<tk2dSprite>().gameObject, "Breath").AddComponent<BoxCollider2D>().transform.localPosition = new Vector3(x, 0);
		}, typeof(KnockbackBehaviour), typeof(FrostBreathBehaviour));
		Run(0.05f);
		Assert.Equal(("Slam", "Breath", "Frost"), (slam.Playing(), look.Playing(), frost.Playing()));
		Assert.Equal((Vector2.right, Vector2.up), (Facing(slam), Facing(look)));
		lookAt.transform.position = new Vector3(23, 0);
		Run(0.1f);
		Assert.Equal(Vector2.right, Facing(look));
		Run(0.1f);
		lookAt.transform.position = new Vector3(17, 0);
		Hit(frost, DamageType.KNOCKBACK, 0f, Vector2.zero, 0f, 0.2f);
		Run(0.1f);
		Assert.Equal((Vector2.right, new Vector2(23, 0)), (Facing(look), look.Get<BehaviourManager>().behaviourTarget));
		Assert.Equal(("SlamOut", "Knock"), (slam.Playing(), frost.Playing()));
		Near(new Vector2(43, 0), Pos(frost));
		Run(0.3f);
		Assert.Equal(("Idle", -Vector2.up), (slam.Playing(), Facing(slam)));
		float first = look.Get<LookAtAttackTargetBehaviour>()._cooldown;
		Run(1.2f);
		Assert.Equal("Breath", look.Playing());
		Assert.NotEqual(first, look.Get<LookAtAttackTargetBehaviour>()._cooldown);
		Assert.All(new[] { first, look.Get<LookAtAttackTargetBehaviour>()._cooldown }, c => Assert.InRange(c, 0.5f, 1f));
	}

	[Fact]
	public void KnockedDownAfterEnoughDamageHurtOnCriticalsAndStandsUpAfterIdleOrMaxDamage()
	{
		GameObject e = Enemy(0, 0, new[] { Clip("KOIn", 2), Loop("KOIdle"), Clip("KOHurt", 2), Clip("KOOut", 2) }, p =>
		{
			var ko = p.Get<KOBehaviour>();
			(ko._inAnimation, ko._idleAnimation, ko._hurtAnimation, ko._outAnimation) = ("KOIn", "KOIdle", "KOHurt", "KOOut");
			(ko._idleTime, ko._damageRequired, ko._maxDamage, ko._cooldown, p.Get<Pawn>()._maxHealth) = (1f, 30f, 50f, 1f, 1000f);
		}, typeof(KOBehaviour));
		void Step(DamageType type, float damage, float seconds, string clip)
		{
			Hit(e, type, damage, Vector2.zero);
			Run(seconds);
			Assert.Equal(clip, e.Playing());
		}
		Step(DamageType.STANDARD, 20f, 0.1f, "Idle");
		Step(DamageType.STANDARD, 15f, 0.05f, "KOIn");
		Run(0.2f);
		Step(DamageType.CRITICAL, 10f, 0.05f, "KOHurt");
		Run(0.25f);
		Assert.Equal("KOIdle", e.Playing());
		Run(0.75f);
		Assert.Equal("KOOut", e.Playing());
		Run(0.2f);
		Assert.Equal(("Idle", -Vector2.up), (e.Playing(), Facing(e)));
		Step(DamageType.STANDARD, 40f, 1.2f, "Idle");
		Step(DamageType.STANDARD, 30f, 0.3f, "KOIdle");
		Step(DamageType.STANDARD, 50f, 0.05f, "KOOut");
	}

	[Fact]
	public void SummonsKeepTheirSpawnerOnBetweenTheirEventsOrClipsOnly()
	{
		ObjectTarget target = Target(0, 3);
		GameObject one = Enemy(0, 0, new[] { Clip("Summon", 6, (1, "SummonStart"), (4, "SummonStop")), Clip("Knock", 2) }, p =>
		{
			var summon = p.Get<SummonBehaviour>();
			(summon._animationName, summon._targetObject, summon._range, summon._cooldown, summon._makeInvulnerable) = ("Summon", target, 5f, 0.5f, true);
			(summon._spawner = Child(p, "Spawner")).SetActive(false);
			p.Get<KnockbackBehaviour>()._animationName = "Knock";
		}, typeof(KnockbackBehaviour), typeof(SummonBehaviour));
		GameObject loop = Enemy(0, 6, new[] { Clip("In", 2), Loop("Loop"), Clip("Out", 2) }, p =>
		{
			var summon = p.Get<LoopSummonBehaviour>();
			(summon._inAnimation, summon._loopAnimation, summon._outAnimation, summon._loopTime, summon._targetObject, summon._range) = ("In", "Loop", "Out", 0.3f, target, 5f);
			summon._cooldown = 5f;
			(summon._spawner = Child(p, "Spawner")).SetActive(false);
		}, typeof(LoopSummonBehaviour));
		GameObject[] spawners = { one.Get<SummonBehaviour>()._spawner, loop.Get<LoopSummonBehaviour>()._spawner };
		void Check(float seconds, string a, bool onA, string b, bool onB)
		{
			Run(seconds);
			Assert.Equal((a, onA, b, onB), (one.Playing(), spawners[0].activeSelf, loop.Playing(), spawners[1].activeSelf));
		}
		Check(0.05f, "Summon", false, "In", false);
		Assert.True(one.Get<Pawn>().isInvulnerable);
		Check(0.25f, "Summon", true, "Loop", true);
		Check(0.3f, "Summon", false, "Out", false);
		Check(0.2f, "Idle", false, "Idle", false);
		Assert.Equal((false, -Vector2.up), (one.Get<Pawn>().isInvulnerable, Facing(one)));
		Check(0.65f, "Summon", true, "Idle", false);
		Hit(one, DamageType.KNOCKBACK, 0f, Vector2.zero, 0f, 0.2f);
		Check(0.05f, "Knock", false, "Idle", false);
		Assert.False(one.Get<Pawn>().isInvulnerable);
	}

	[Fact]
	public void PausesEndOnTimeAndAnEarlyEndCancelsTheirPendingTerminate()
	{
		ObjectTarget target = Target(0, 3);
		GameObject e = Enemy(0, 0, new[] { Loop("Knock"), Loop("Look"), Loop("Rest") }, p =>
		{
			PauseBehaviour[] pauses = p.GetComponentsInChildren<PauseBehaviour>();
			(pauses[0]._animationName, ((PauseWithLookAtBehaviour)pauses[0])._targetObject, pauses[0]._duration, pauses[0]._cooldown) = ("Look", target, 0.5f, 0.3f);
			(pauses[1]._animationName, pauses[1]._duration, pauses[1]._cooldown) = ("Rest", 0.1f, 5f);
			p.Get<KnockbackBehaviour>()._animationName = "Knock";
		}, typeof(KnockbackBehaviour), typeof(PauseWithLookAtBehaviour), typeof(PauseBehaviour));
		Run(0.1f);
		Assert.Equal(("Look", Vector2.up), (e.Playing(), Facing(e)));
		Hit(e, DamageType.KNOCKBACK, 0f, Vector2.zero, 0f, 0.1f);
		Run(0.05f);
		Assert.Equal("Knock", e.Playing());
		Run(0.1f);
		Assert.Equal("Rest", e.Playing());
		Run(0.12f);
		Assert.Equal("Idle", e.Playing());
		Run(0.23f);
		target.transform.position = new Vector3(3, 0);
		Run(0.1f);
		Assert.Equal(("Look", Vector2.right), (e.Playing(), Facing(e)));
		Run(0.3f);
		Assert.Equal("Idle", e.Playing());
	}

	[Fact]
	public void IntroIdlesInvulnerableUntilHitThenPlaysOnce()
	{
		MakePlayer(new Tk[0], null).transform.position = new Vector3(30, 0);
		GameObject[] objects = { Make("OnAtStart"), Make("OffAtStart"), Make("OnWhenDone") };
		objects[0].SetActive(false);
		objects[2].SetActive(false);
		GameObject e = Enemy(0, 0, new[] { Clip("Intro", 3), Loop("Sleep") }, p =>
		{
			var intro = p.Get<IntroBehaviour>();
			(intro._animationName, intro._idleAnimation) = ("Intro", "Sleep");
			(intro._enableWhenStarting, intro._disableWhenStarting, intro._enableWhenDone) = (new[] { objects[0] }, new[] { objects[1] }, new[] { objects[2] });
		}, typeof(IntroBehaviour));
		Pawn pawn = e.Get<Pawn>();
		Run(0.1f);
		Hit(e, DamageType.GOD_POWER, 10f, Vector2.zero);
		Run(0.1f);
		Assert.Equal(("Sleep", true, new Vector2(1, -1)), (e.Playing(), pawn.isInvulnerable, Facing(e)));
		Hit(e, DamageType.STANDARD, 10f, Vector2.zero);
		Run(0.05f);
		Assert.Equal(("Intro", 100f, true, false, false), (e.Playing(), pawn.health, objects[0].activeSelf, objects[1].activeSelf, objects[2].activeSelf));
		Run(0.3f);
		Assert.Equal(("Idle", false, true), (e.Playing(), pawn.isInvulnerable, objects[2].activeSelf));
		Hit(e, DamageType.STANDARD, 10f, Vector2.zero);
		Run(0.1f);
		Assert.Equal(("Idle", 90f), (e.Playing(), pawn.health));
	}

	[Fact]
	public void OutroFallsDiesOnHitsAndMultipleDeathPicksItsClipByTheKillingHit()
	{
		GameObject[] toggles = { Make("OffWhenDying"), Make("OnWhenDone") };
		toggles[1].SetActive(false);
		GameObject boss = Enemy(0, 0, new[] { Clip("Fall", 2), Loop("Weak"), Clip("Dying", 2), Loop("Dead"), Clip("Destroy", 2) }, p =>
		{
			var outro = p.Get<OutroBehaviour>();
			(outro._fallAnimation, outro._vulnerableAnimation, outro._alternateVulnerableAnimation, outro._dyingAnimation, outro._deadAnimation, outro._destroyAnimation)
				= ("Fall", "Weak", "WeakAlt", "Dying", "Dead", "Destroy");
			(outro._toggleWhenDying, outro._toggleWhenDone) = (new[] { toggles[0] }, new[] { toggles[1] });
		}, typeof(OutroBehaviour));
		GameObject e = Enemy(5, 0, new[] { Clip("Death", 3), Clip("DeathZap", 3) }, p =>
		{
			var death = p.Get<MultipleDeathBehaviour>();
			death._animationName = "Death";
			death._deathAnimPairs.Add(new MultipleDeathBehaviour.DeathTypeAnimPair { damageType = DamageType.LIGHTNING, animationName = "DeathZap" });
		}, typeof(MultipleDeathBehaviour));
		Run(0.1f);
		boss.Get<Pawn>().health = 0f;
		Hit(e, DamageType.LIGHTNING, 100f, Vector2.zero);
		Run(0.05f);
		Assert.Equal(("Fall", 0f, "DeathZap"), (boss.Playing(), boss.Get<Pawn>().damage, e.Playing()));
		Hit(e, DamageType.DROWN, 10f, Vector2.zero);
		Run(0.2f);
		Assert.Equal(("Weak", "DeathZap"), (boss.Playing(), e.Playing()));
		Hit(boss, DamageType.STANDARD, 10f, Vector2.zero);
		Run(0.05f);
		Assert.Equal(("Dying", false), (boss.Playing(), toggles[0].activeSelf));
		Run(0.2f);
		Assert.Equal(("Dead", "Idle"), (boss.Playing(), e.Playing()));
		Hit(boss, DamageType.STANDARD, 10f, Vector2.zero);
		Run(0.05f);
		Assert.Equal("Destroy", boss.Playing());
		Run(0.2f);
		Assert.Equal(("Idle", true), (boss.Playing(), toggles[1].activeSelf));
		e.Get<Pawn>().health = 100f;
		Run(0.05f);
		Hit(e, DamageType.STANDARD, 100f, Vector2.zero);
		Run(0.05f);
		Assert.Equal("Death", e.Playing());
	}

	[Fact]
	public void ShieldFacesNonZeroHitsAndPushableScalesMassWhilePushed()
	{
		GameObject s = Enemy(0, 0, new[] { Clip("Shield", 2) }, p => (p.Get<ShieldBehaviour>()._animationName, p.Get<ShieldBehaviour>()._shieldedPawn) = ("Shield", p.Get<Pawn>()), typeof(ShieldBehaviour));
		GameObject e = Enemy(10, 0, new[] { Loop("Pushed") }, p =>
			(p.Get<PushableBehaviour>()._animationName, p.Get<PushableBehaviour>()._massMultiplier, p.Get<PushableBehaviour>()._onlyPushWhenDamaged, p.Get<PushableBehaviour>()._pushTimeLimit)
				= ("Pushed", 4f, true, 0.5f), typeof(PushableBehaviour));
		Rigidbody2D body = e.GetComponent<Rigidbody2D>();
		body.velocity = new Vector2(3, 0);
		Hit(s, DamageType.BLIND, 0f, new Vector2(-3, 0), 2f);
		Run(0.1f);
		Assert.Equal(("Idle", "Idle", 1f), (s.Playing(), e.Playing(), body.mass));
		Hit(s, DamageType.STANDARD, 5f, new Vector2(0, 3));
		Hit(e, DamageType.STANDARD, 5f, new Vector2(9, 0));
		Run(0.1f);
		Assert.Equal(("Shield", Vector2.up, "Pushed", 4f), (s.Playing(), Facing(s).normalized, e.Playing(), body.mass));
		Run(0.2f);
		Assert.Equal("Idle", s.Playing());
		Run(0.3f);
		Assert.Equal(("Idle", 1f, new Vector2(3, 0)), (e.Playing(), body.mass, body.velocity));
		Hit(e, DamageType.STANDARD, 5f, new Vector2(9, 0));
		Run(0.1f);
		Assert.Equal(("Pushed", 4f), (e.Playing(), body.mass));
		body.velocity = Vector2.zero;
		Run(0.05f);
		Assert.Equal(("Idle", 1f), (e.Playing(), body.mass));
	}

	[Fact]
	public void FollowBandEdgesNeitherStartNorEndIt()
	{
		ObjectTarget target = Target(5, 0);
		GameObject e = Enemy(0, 0, new[] { Loop("Walk") }, p =>
			(p.Get<FollowBehaviour>()._animationName, p.Get<FollowBehaviour>()._target, p.Get<FollowBehaviour>()._distance, p.Get<FollowBehaviour>()._minDistance, p.Get<FollowBehaviour>()._speed)
				= ("Walk", target, 5f, 2f, 0f), typeof(FollowBehaviour));
		foreach (var (x, clip) in new[] { (5f, "Idle"), (4f, "Walk"), (5f, "Walk"), (5.1f, "Idle"), (2f, "Idle"), (3f, "Walk"), (2f, "Walk"), (1.9f, "Idle") })
		{
			target.transform.position = new Vector3(x, 0);
			Run(0.05f);
			Assert.Equal((x, clip), (x, e.Playing()));
		}
	}

	[Fact]
	public void AttackTargetWaitsForRangeAndCooldownAndAimsWhileItCanTurn()
	{
		ObjectTarget target = Target(4, 0);
		GameObject e = Enemy(0, 0, new[] { Clip("Bite", 3) }, p =>
			(p.Get<AttackTargetBehaviour>()._animationName, p.Get<AttackTargetBehaviour>()._targetObject, p.Get<AttackTargetBehaviour>()._range, p.Get<AttackTargetBehaviour>()._cooldown)
				= ("Bite", target, 3f, 1f), typeof(AttackTargetBehaviour));
		Run(0.1f);
		Assert.Equal("Idle", e.Playing());
		target.transform.position = new Vector3(2, 0);
		Run(0.05f);
		Assert.Equal(("Bite", Vector2.right), (e.Playing(), Facing(e)));
		target.transform.position = new Vector3(0, 2);
		Run(0.1f);
		Assert.Equal(Vector2.up, Facing(e));
		Run(0.2f);
		Assert.Equal("Idle", e.Playing());
		Run(0.9f);
		Assert.Equal("Idle", e.Playing());
		Run(0.1f);
		Assert.Equal("Bite", e.Playing());
	}
}

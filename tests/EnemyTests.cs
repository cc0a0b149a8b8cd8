/*
 * Exercises each enemy behaviour on a small scene. Enemy builds a character at a point with the
 * behaviour under test placed ahead of an "Idle" NothingBehaviour. Target builds a body whose
 * ObjectTarget aims at itself, and Hit sends damage through the Pawn. Each test moves targets or
 * deals damage, advances game time with Run, and then checks the playing clip, velocity, position
 * or last active direction. The Run durations are chosen so each check lands inside a clip, timer
 * or cooldown rather than on its edge, so any change to a duration means re-tracing the later
 * checks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static PlayerScene;
using Tk = tk2dSpriteAnimationClip;

public class EnemyTests : GameTest
{
	/// <summary>
	/// An enemy (layer 12, untagged: not the player) at a point, built as MakePlayer builds a character: a
	/// KnockbackBehaviour ("Knock") above T if knock, then T, the more behaviours, and an "Idle" NothingBehaviour.
	/// setup gets T and the root before Awake, as inspector values.
	/// </summary>
	static GameObject Enemy<T>(float x, float y, Tk[] clips, Action<T, GameObject> setup, bool knock = false, params Type[] more) where T : BaseBehaviour
	{
		// The tested behaviour goes first, then the extras, and NothingBehaviour last. Every test
		// relies on NothingBehaviour as the fallback that plays "Idle" whenever nothing earlier is
		// active.
		var types = new List<Type> { typeof(T) };
		types.AddRange(more);
		types.Add(typeof(NothingBehaviour));
		// The insert happens after the list is built, so knockback sits above the tested
		// behaviour; the knock tests use this to check which states a hit can interrupt.
		if (knock) types.Insert(0, typeof(KnockbackBehaviour));
		// "Idle" and "Knock" are always appended to a copy of the caller's clips, so tests never
		// list them and the caller's array is left unchanged.
		return MakePlayer(new List<Tk>(clips) { Loop("Idle"), Clip("Knock", 2) }.ToArray(), p =>
		{
			(p.name, p.tag, p.layer, p.transform.position) = ("Enemy", "Untagged", 12, new Vector3(x, y));
			p.Get<NothingBehaviour>()._animationName = "Idle";
			if (knock) p.Get<KnockbackBehaviour>()._animationName = "Knock";
			// Index 0 is the first match under the root; the pause test relies on this order when
			// it reads its extra PauseBehaviour at index 1.
			setup(p.GetComponentsInChildren<T>()[0], p);
		}, types.ToArray());
	}

	/// <summary>A target body at a point, that an ObjectTarget on it points at.</summary>
	static ObjectTarget Target(float x, float y)
	{
		// The Rigidbody2D lets the jump tests give the target a velocity to lead.
		GameObject t = Make("Target", null, typeof(Rigidbody2D), typeof(ObjectTarget));
		t.transform.position = new Vector3(x, y);
		// Because the ObjectTarget aims at its own object, moving this transform moves whatever
		// the enemy is chasing.
		t.GetComponent<ObjectTarget>()._targets = new[] { t };
		return t.GetComponent<ObjectTarget>();
	}

	/// <summary>
	/// The values are passed on as the DamageDefine's extra numbers; knockback hits pass two
	/// numbers here and the blind hit passes one.
	/// </summary>
	static void Hit(GameObject e, DamageType type, float damage, Vector2 from, params float[] values) =>
		e.Get<Pawn>().ApplyDamage(new DamageDefine(type, damage, from, values, null));

	static Vector2 Pos(GameObject go) => go.transform.position;

	/// <summary>
	/// The tests read lastActiveDirection as the facing; several of them expect -Vector2.up once a
	/// behaviour ends.
	/// </summary>
	static Vector2 Facing(GameObject e) => e.Get<BehaviourManager>().lastActiveDirection;

	static void Is(string clip, GameObject e) => Assert.Equal(clip, e.Playing());

	[Fact]
	public void FollowChasesInsideItsBandAndSwarmStopsWhenDisabled()
	{
		// The target is 6 units from both enemies, inside the band between _minDistance 2 and
		// _distance 8, so both start chasing.
		ObjectTarget target = Target(6, 0);
		void Set(FollowBehaviour f, GameObject p) => (f._animationName, f._target, f._distance, f._minDistance, f._speed) = ("Walk", target, 8f, 2f, 4f);
		// The follower gets a plain BasePathfinder and heads straight at the target; the swarm
		// enemy has no pathfinder.
		GameObject e = Enemy<FollowBehaviour>(0, 0, new[] { Loop("Walk") }, (f, p) => { Set(f, p); f._pathfinder = p.AddComponent<BasePathfinder>(); });
		GameObject s = Enemy<SwarmBehaviour>(0, -3, new[] { Loop("Walk") }, Set);
		Run(0.1f);
		Assert.Equal(("Walk", "Walk"), (e.Playing(), s.Playing()));
		// The velocity is the speed of 4 along +x, straight at the target.
		Near(new Vector2(4, 0), e.Velocity());
		s.Get<SwarmBehaviour>().enabled = false;
		Run(1f);
		// Disabling the swarm drops it back to Idle. Over 1 s the follower closes from 6 units to
		// the minimum of 2 and stops near x 4, which is 6 minus 2.
		Assert.Equal(("Idle", "Idle"), (e.Playing(), s.Playing()));
		Near(new Vector2(4, 0), Pos(e), 0.1f);
		Near(Vector2.zero, e.Velocity() + s.Velocity());
		// Once the target moves to x 10 it is again 6 away, and the Detour point (4,4) lies
		// straight above the follower at (4,0), so the velocity becomes (0,4).
		e.Get<FollowBehaviour>()._pathfinder = e.AddComponent<Detour>();
		target.transform.position = new Vector3(10, 0);
		Run(0.1f);
		Near(new Vector2(0, 4), e.Velocity(), 0.1f);
	}

	/// <summary>Sends a follower by way of a point above it.</summary>
	class Detour : BasePathfinder
	{
		/// <summary>
		/// The point is fixed and ignores every argument.
		/// </summary>
		public override Vector2 CalculateTargetPoint(Vector2 position, Vector2 targetPoint, Collider2D collider) => new Vector2(4, 4);
	}

	[Fact]
	public void FlowingFollowTurnsAtItsCappedRateAndEvadeRunsToTheFarthestPoints()
	{
		// The follower at x 20 is 5 from ahead. The evader at x 10 is 3 from the chaser.
		ObjectTarget ahead = Target(25, 0), chaser = Target(13, 0);
		GameObject f = Enemy<FlowingFollowBehaviour>(20, 0, new Tk[0], (b, p) => (b._target, b._distance, b._speed, b._turnSpeed) = (ahead, 10f, 2f, 90f));
		Transform[] points = { Make("A").transform, Make("B").transform };
		(points[0].position, points[1].position) = (new Vector3(4, 0), new Vector3(10, 6));
		GameObject e = Enemy<EvadeBehaviour>(10, 0, new Tk[0], (b, p) => (b._target, b._distance, b._speed, b._evadePoints) = (chaser, 12f, 4f, points));
		Run(0.5f);
		// With _turnSpeed 90 degrees per second, 0.5 s allows at most 45 degrees of turn away from
		// straight down.
		Assert.InRange(Vector2.Angle(-Vector2.up, f.Velocity()), 40f, 46f);
		// Of the two evade points, (4,0) is 9 from the chaser and (10,6) is about 6.7 from it, so
		// the evader runs to (4,0) at speed 4.
		Near(new Vector2(-4, 0), e.Velocity());
		Run(1.1f);
		// The evader covers the 6 units to (4,0) in 1.5 s and then heads for (10,6). That
		// direction is (6,6), which at speed 4 gives about (2.83,2.83).
		Near(new Vector2(2.83f, 2.83f), e.Velocity());
		chaser.transform.position = new Vector3(30, 0);
		Run(0.1f);
		// A chaser at x 30 is beyond the evader's _distance of 12, so it stops.
		Near(Vector2.zero, e.Velocity());
	}

	[Fact]
	public void FleeEndsAfterItsWaypointsPatrolLoopsAndWanderersStayInTheirZone()
	{
		GameObject[] flight = { Make("W1"), Make("W2") }, round = { Make("P1"), Make("P2") };
		(flight[0].transform.position, flight[1].transform.position) = (new Vector3(3, 0), new Vector3(3, 3));
		(round[0].transform.position, round[1].transform.position) = (new Vector3(10, 0), new Vector3(12, 0));
		CircleCollider2D zone = Make("Zone", null, typeof(CircleCollider2D)).GetComponent<CircleCollider2D>();
		(zone.radius, zone.isTrigger, zone.transform.position) = (4f, true, new Vector3(0, -10));
		// The flee run switches waypoint within 0.5 of each point at speed 3.
		GameObject e = Enemy<FleeBehaviour>(0, 0, new[] { Loop("Run") }, (b, p) => (b._animationName, b._wayPoints, b._wayPointActivationDistance, b._speed) = ("Run", flight, 0.5f, 3f));
		// The patrol starts at x 10 at speed 2. It reaches 12 at 1 s and 10 at 2 s, and it loops,
		// so its velocity flips sign at each end.
		GameObject g = Enemy<PatrolBehaviour>(10, 0, new Tk[0], (b, p) => (b._wayPoints, b._speed) = (round, 2f));
		GameObject[] w = { Enemy<ZoneWanderBehaviour>(0, -10, new Tk[0], (b, p) => (b._zone, b._speed) = (zone, 3f)),
			Enemy<FlowingWanderBehaviour>(0, -10, new Tk[0], (b, p) => (b._zone, b._speed, b._turnSpeed, p.Get<BehaviourManager>().lastActiveDirection) = (zone, 3f, 360f, Vector2.up)) };
		Run(0.5f);
		Is("Run", e);
		Near(new Vector2(3, 0), e.Velocity());
		Near(new Vector2(2, 0), g.Velocity());
		Run(1f);
		Near(new Vector2(-2, 0), g.Velocity());
		// The flee reaches 2.5, within 0.5 of W1, at about 0.83 s. It then heads for (3,3) almost
		// vertically.
		Assert.InRange(e.Velocity().y, 2.9f, 3f);
		Run(1f);
		Is("Idle", e);
		// Within 0.5 of W2 the flee has no waypoint left, so it ends about 0.5 short of (3,3).
		Near(new Vector2(3, 2.5f), Pos(e), 0.1f);
		Near(new Vector2(2, 0), g.Velocity());
		int turns = 0;
		Vector2 last = w[0].Velocity(), flowing = w[1].Velocity(), span = Vector2.zero;
		// The loop runs 600 frames, 10 s. The zone wanderer must stay inside radius 4, while the
		// flowing one may overshoot to 4.6 as it turns.
		for (int i = 0; i < 600; i++)
		{
			Run(1 / 60f);
			Assert.True(Vector2.Distance(Pos(w[0]), zone.transform.position) <= 4f && Vector2.Distance(Pos(w[1]), zone.transform.position) <= 4.6f);
			// Velocity turns sharper than 10 degrees are counted to show the zone wanderer picks
			// new directions.
			turns += Vector2.Angle(last, last = w[0].Velocity()) > 10 ? 1 : 0;
			Assert.InRange(Vector2.Angle(flowing, flowing = w[1].Velocity()), 0f, 6.1f);
			// span holds the flowing wanderer's lowest and highest x; since it starts at 0, the
			// final check needs it to have reached past -2 and past 2.
			span = new Vector2(Mathf.Min(span.x, Pos(w[1]).x), Mathf.Max(span.y, Pos(w[1]).x));
		}
		Assert.Equal(3f, flowing.magnitude, 3);
		Assert.True(turns >= 5 && span.x < -2 && span.y > 2, $"{turns} {span}");
	}

	[Fact]
	public void MoveToAlignHeadsForTheNearestAlignedPointPulledBackFromAWall()
	{
		ObjectTarget target = Target(0, 0);
		GameObject e = Enemy<MoveToAlignBehaviour>(4, 3, new Tk[0], (b, p) =>
		{
			(b._target, b._distance, b._minDistance, b._speed) = (target, 20f, 0.3f, 3f);
			(b._alignOn, b._avoidCollisionBy, b._collisionTypes) = (new List<Vector2> { Vector2.right, Vector2.up }, 1f, new List<LayerType> { LayerType.LEVEL_BOUNDS });
		});
		// Aligned points lie on the target's axes. Projecting (4,3) onto the x axis gives (4,0) at
		// distance 3, and onto the y axis gives (0,3) at distance 4, so the enemy moves down at
		// speed 3.
		Run(0.1f);
		Near(new Vector2(0, -3), e.Velocity());
		// The default 1-unit box spans x 2.5 to 3.5. Pulling back by _avoidCollisionBy 1 from its
		// near face gives the expected stop at x 1.5.
		GameObject wall = Make("Wall", null, typeof(BoxCollider2D));
		(wall.layer, wall.transform.position) = (8, new Vector3(3, 0));
		Run(2f);
		Near(new Vector2(1.5f, 0), Pos(e), 0.3f);
		Near(Vector2.zero, e.Velocity());
	}

	static GameObject Jumper(ObjectTarget target, bool knock = false) => Enemy<JumpAttackBehaviour>(0, 0,
		new[] { Loop("JumpStart", (1, "JumpStart")), Loop("JumpEnd"), Clip("Land", 3) }, (b, p) =>
		{
			(b._targetObject, b._range, b._cooldown, b._jumpHeight, b._transitionTime, b._aboveTime) = (target, 10f, 5f, 5f, 0.3f, 0.3f);
			(b._jumpStartAnimation, b._jumpEndAnimation, b._landAnimation) = ("JumpStart", "JumpEnd", "Land");
			(b._shadow = Child(p, "Shadow")).AddComponent<tk2dSprite>();
			// The shadow starts hidden; the test expects it to appear only while airborne.
			b._shadow.SetActive(false);
			(b._boundCollider = Child(p, "Bound").AddComponent<CircleCollider2D>()).radius = 1f;
		}, knock);

	[Fact]
	public void JumpAttackRisesHoldsAndLandsOnTheLedTargetOffAWall()
	{
		ObjectTarget target = Target(4, 0);
		// The target moves right at 1 unit per second, so the landing point leads it.
		target.GetComponent<Rigidbody2D>().velocity = new Vector2(1, 0);
		// The wall spans x 10.5 to 11.5.
		Make("Wall", null, typeof(BoxCollider2D)).transform.position = new Vector3(11, 0);
		GameObject e = Jumper(target);
		JumpAttackBehaviour jump = e.Get<JumpAttackBehaviour>();
		Run(0.05f);
		// At the start of the jump the shadow and bound collider are both off, and the enemy faces
		// the target.
		Assert.Equal(("JumpStart", false, false, Vector2.right), (e.Playing(), jump._shadow.activeSelf, jump._boundCollider.gameObject.activeSelf, Facing(e)));
		Run(0.3f);
		// The rise is vertical, so x stays 0.
		Assert.Equal((0f, true, true), (Pos(e).x, jump._shadow.activeSelf, jump._shadow.GetComponent<tk2dSprite>().FlipX));
		Assert.InRange(Pos(e).y, 3f, 4.9f);
		Run(0.25f);
		// At 0.6 s the enemy holds at _jumpHeight 5 during _aboveTime.
		Near(new Vector2(0, 5), Pos(e));
		Run(0.2f);
		Is("JumpEnd", e);
		Assert.InRange(Pos(e).y, 0.1f, 4.9f);
		Run(0.3f);
		Assert.Equal(("Land", false), (e.Playing(), jump._shadow.activeSelf));
		// The led landing point is pulled back from the wall face at 10.5 by the bound collider's
		// radius 1, to x 9.5; the shadow sits there too.
		Near(new Vector2(9.5f, 0), Pos(e));
		Near(new Vector2(9.5f, 0), jump._shadow.transform.position);
		Run(0.4f);
		// After Land the bound collider is back on and the facing resets to -Vector2.up.
		Assert.Equal(("Idle", true, -Vector2.up), (e.Playing(), jump._boundCollider.gameObject.activeSelf, Facing(e)));
	}

	[Fact]
	public void JumpAttackWhoseLinecastMissesTheSweptWallLandsOffTheSweepsHit()
	{
		ObjectTarget target = Target(4, 0);
		target.GetComponent<Rigidbody2D>().velocity = new Vector2(1, 0);
		// The box spans y -1.7 to -0.7. A straight line at y 0 passes above it, but a circle of
		// the bound radius 1 swept along that line touches it.
		Make("Wall", null, typeof(BoxCollider2D)).transform.position = new Vector3(6, -1.2f);
		GameObject e = Jumper(target);
		Run(1.5f);
		Near(new Vector2(4.7f, -0.1f), Pos(e), 0.1f);
	}

	[Fact]
	public void JumpAttackRefusesInterruptionOnlyMidAir()
	{
		GameObject e = Jumper(Target(4, 0), true);
		Run(0.4f);
		// At 0.4 s the enemy is airborne, so this knock does not interrupt it.
		Hit(e, DamageType.KNOCKBACK, 0f, new Vector2(-1, 0), 2f, 0.2f);
		Run(0.5f);
		Is("JumpEnd", e);
		Assert.InRange(Pos(e).y, 0.1f, 4.9f);
		Run(0.15f);
		// At 1.05 s the jump is down, and the mid-air hit now shows as Knock.
		Is("Knock", e);
		// The loop waits up to 400 frames, past the 5 s cooldown, for the next jump to start.
		for (int i = 0; i < 400 && e.Playing() != "JumpStart"; i++) Run(1 / 60f);
		// This knock lands on the ground-side start of the jump and takes over within one frame.
		Hit(e, DamageType.KNOCKBACK, 0f, new Vector2(-1, 0), 2f, 0.2f);
		Run(1 / 60f);
		Is("Knock", e);
	}

	[Fact]
	public void SlamLookAtAndFrostBreathAttacksFaceTheirTargets()
	{
		// slamAt is 3 right of the slam enemy, lookAt is 3 above the look enemy, and frostAt is 3
		// right of the frost enemy; all are inside range 5.
		ObjectTarget slamAt = Target(3, 0), lookAt = Target(20, 3), frostAt = Target(43, 0);
		GameObject slam = Enemy<SlamBehaviour>(0, 0, new[] { Clip("Slam", 3), Clip("SlamOut", 2) }, (b, p) =>
			(b._animationName, b._slamAnimOut, b._targetObject, b._range, b._cooldown) = ("Slam", "SlamOut", slamAt, 5f, 5f));
		// The Breath clip fires "StartLookAt" at frame 2.
		GameObject look = Enemy<LookAtAttackTargetBehaviour>(20, 0, new[] { Clip("Breath", 6, (2, "StartLookAt")) }, (b, p) =>
			(b._animationName, b._targetObject, b._range, b._cooldown, b._addRandomCooldown) = ("Breath", lookAt, 5f, 0.5f, 0.5f));
		GameObject frost = Enemy<FrostBreathBehaviour>(40, 0, new[] { Clip("Frost", 10) }, (b, p) =>
		{
			(b._animationName, b._targetObject, b._range) = ("Frost", frostAt, 5f);
			// This builds two "Breath" colliders, at local x 2 and 4, under the sprite's object.
			for (int x = 2; x <= 4; x += 2) Child(p.Get<tk2dSprite>().gameObject, "Breath").AddComponent<BoxCollider2D>().transform.localPosition = new Vector3(x, 0);
		}, true);
		Run(0.05f);
		Assert.Equal(("Slam", "Breath", "Frost"), (slam.Playing(), look.Playing(), frost.Playing()));
		Assert.Equal((Vector2.right, Vector2.up), (Facing(slam), Facing(look)));
		lookAt.transform.position = new Vector3(23, 0);
		Run(0.1f);
		// Early in the clip the look enemy still turns after its moving target.
		Assert.Equal(Vector2.right, Facing(look));
		Run(0.1f);
		lookAt.transform.position = new Vector3(17, 0);
		Hit(frost, DamageType.KNOCKBACK, 0f, Vector2.zero, 0f, 0.2f);
		Run(0.1f);
		// After a later move to x 17, the facing and behaviourTarget stay on (23,0), so the aim no
		// longer follows.
		Assert.Equal((Vector2.right, new Vector2(23, 0)), (Facing(look), look.Get<BehaviourManager>().behaviourTarget));
		Assert.Equal(("SlamOut", "Knock"), (slam.Playing(), frost.Playing()));
		Near(new Vector2(43, 0), Pos(frost));
		Run(0.3f);
		// The slam ends into Idle and resets its facing.
		Assert.Equal(("Idle", -Vector2.up), (slam.Playing(), Facing(slam)));
		float first = look.Get<LookAtAttackTargetBehaviour>()._cooldown;
		Run(1.2f);
		Is("Breath", look);
		Assert.NotEqual(first, look.Get<LookAtAttackTargetBehaviour>()._cooldown);
		// The cooldown is re-drawn on each use as _cooldown plus up to _addRandomCooldown, so both
		// draws fall between 0.5 and 1 and differ from each other.
		Assert.All(new[] { first, look.Get<LookAtAttackTargetBehaviour>()._cooldown }, c => Assert.InRange(c, 0.5f, 1f));
	}

	[Fact]
	public void KnockedDownAfterEnoughDamageHurtOnCriticalsAndStandsUpAfterIdleOrMaxDamage()
	{
		GameObject e = Enemy<KOBehaviour>(0, 0, new[] { Clip("KOIn", 2), Loop("KOIdle"), Clip("KOHurt", 2), Clip("KOOut", 2) }, (b, p) =>
		{
			(b._inAnimation, b._idleAnimation, b._hurtAnimation, b._outAnimation) = ("KOIn", "KOIdle", "KOHurt", "KOOut");
			(b._idleTime, b._damageRequired, b._maxDamage, b._cooldown, p.Get<Pawn>()._maxHealth) = (1f, 30f, 50f, 1f, 1000f);
		});
		void Step(DamageType type, float damage, float seconds, string clip)
		{
			Hit(e, type, damage, Vector2.zero);
			Run(seconds);
			Is(clip, e);
		}
		// 20 damage is below _damageRequired 30.
		Step(DamageType.STANDARD, 20f, 0.1f, "Idle");
		// 20 plus 15 makes 35, which reaches 30 and knocks the enemy down.
		Step(DamageType.STANDARD, 15f, 0.05f, "KOIn");
		Run(0.2f);
		// A critical hit while down plays the hurt clip.
		Step(DamageType.CRITICAL, 10f, 0.05f, "KOHurt");
		Run(0.25f);
		Is("KOIdle", e);
		Run(0.75f);
		// After _idleTime 1 s unhit in KOIdle, the enemy gets up.
		Is("KOOut", e);
		Run(0.2f);
		Assert.Equal(("Idle", -Vector2.up), (e.Playing(), Facing(e)));
		// This 40 lands within the 1 s cooldown after standing and does not knock the enemy down.
		Step(DamageType.STANDARD, 40f, 1.2f, "Idle");
		// After the cooldown, a single 30 is enough again.
		Step(DamageType.STANDARD, 30f, 0.3f, "KOIdle");
		// A hit of 50 reaches _maxDamage and stands the enemy up at once.
		Step(DamageType.STANDARD, 50f, 0.05f, "KOOut");
	}

	[Fact]
	public void SummonsKeepTheirSpawnerOnBetweenTheirEventsOrClipsOnly()
	{
		// Both summoners are 3 from the target, inside range 5.
		ObjectTarget target = Target(0, 3);
		GameObject one = Enemy<SummonBehaviour>(0, 0, new[] { Clip("Summon", 6, (1, "SummonStart"), (4, "SummonStop")) }, (b, p) =>
		{
			(b._animationName, b._targetObject, b._range, b._cooldown, b._makeInvulnerable) = ("Summon", target, 5f, 0.5f, true);
			(b._spawner = Child(p, "Spawner")).SetActive(false);
		}, true);
		GameObject loop = Enemy<LoopSummonBehaviour>(0, 6, new[] { Clip("In", 2), Loop("Loop"), Clip("Out", 2) }, (b, p) =>
		{
			(b._inAnimation, b._loopAnimation, b._outAnimation, b._loopTime, b._targetObject, b._range, b._cooldown) = ("In", "Loop", "Out", 0.3f, target, 5f, 5f);
			(b._spawner = Child(p, "Spawner")).SetActive(false);
		});
		GameObject[] spawners = { one.Get<SummonBehaviour>()._spawner, loop.Get<LoopSummonBehaviour>()._spawner };
		void Check(float seconds, string a, bool onA, string b, bool onB)
		{
			Run(seconds);
			Assert.Equal((a, onA, b, onB), (one.Playing(), spawners[0].activeSelf, loop.Playing(), spawners[1].activeSelf));
		}
		Check(0.05f, "Summon", false, "In", false);
		Assert.True(one.Get<Pawn>().isInvulnerable);
		// At 0.3 s the single summon is between its frame-1 and frame-4 events, and the loop
		// summon is in its Loop clip, so both spawners are on.
		Check(0.25f, "Summon", true, "Loop", true);
		Check(0.3f, "Summon", false, "Out", false);
		Check(0.2f, "Idle", false, "Idle", false);
		Assert.Equal((false, -Vector2.up), (one.Get<Pawn>().isInvulnerable, Facing(one)));
		// The single summon's 0.5 s cooldown has passed, but the loop summon's 5 s cooldown has
		// not.
		Check(0.65f, "Summon", true, "Idle", false);
		Hit(one, DamageType.KNOCKBACK, 0f, Vector2.zero, 0f, 0.2f);
		Check(0.05f, "Knock", false, "Idle", false);
		// A knock mid-summon switches the spawner off and clears the invulnerability.
		Assert.False(one.Get<Pawn>().isInvulnerable);
	}

	[Fact]
	public void PausesEndOnTimeAndAnEarlyEndCancelsTheirPendingTerminate()
	{
		ObjectTarget target = Target(0, 3);
		GameObject e = Enemy<PauseWithLookAtBehaviour>(0, 0, new[] { Loop("Look"), Loop("Rest") }, (b, p) =>
		{
			(b._animationName, b._targetObject, b._duration, b._cooldown) = ("Look", target, 0.5f, 0.3f);
			// Index 0 is the look-at pause; index 1 is the extra one added through more.
			PauseBehaviour rest = p.GetComponentsInChildren<PauseBehaviour>()[1];
			(rest._animationName, rest._duration, rest._cooldown) = ("Rest", 0.1f, 5f);
		}, true, typeof(PauseBehaviour));
		Run(0.1f);
		Assert.Equal(("Look", Vector2.up), (e.Playing(), Facing(e)));
		// The knock cuts the 0.5 s Look short at about 0.1 s.
		Hit(e, DamageType.KNOCKBACK, 0f, Vector2.zero, 0f, 0.1f);
		Run(0.05f);
		Is("Knock", e);
		Run(0.1f);
		// The Rest pause runs next and lasts 0.1 s.
		Is("Rest", e);
		Run(0.12f);
		Is("Idle", e);
		Run(0.23f);
		target.transform.position = new Vector3(3, 0);
		Run(0.1f);
		// Look restarts and turns toward the moved target.
		Assert.Equal(("Look", Vector2.right), (e.Playing(), Facing(e)));
		Run(0.3f);
		// Had the first Look's end, due near 0.5 s, still been pending, it would have ended this
		// Look before the 0.7 s check.
		Is("Idle", e);
	}

	[Fact]
	public void IntroIdlesInvulnerableUntilHitThenPlaysOnce()
	{
		MakePlayer(new Tk[0], null).transform.position = new Vector3(30, 0);
		GameObject[] objects = { Make("OnAtStart"), Make("OffAtStart"), Make("OnWhenDone") };
		objects[0].SetActive(false);
		objects[2].SetActive(false);
		GameObject e = Enemy<IntroBehaviour>(0, 0, new[] { Clip("Intro", 3), Loop("Sleep") }, (b, p) =>
			(b._animationName, b._idleAnimation, b._enableWhenStarting, b._disableWhenStarting, b._enableWhenDone) = ("Intro", "Sleep", new[] { objects[0] }, new[] { objects[1] }, new[] { objects[2] }));
		Pawn pawn = e.Get<Pawn>();
		Run(0.1f);
		// A GOD_POWER hit does not wake the enemy: it stays asleep, invulnerable, and facing
		// (1,-1).
		Hit(e, DamageType.GOD_POWER, 10f, Vector2.zero);
		Run(0.1f);
		Assert.Equal(("Sleep", true, new Vector2(1, -1)), (e.Playing(), pawn.isInvulnerable, Facing(e)));
		Hit(e, DamageType.STANDARD, 10f, Vector2.zero);
		Run(0.05f);
		// A standard hit starts the intro without costing health, and applies the starting
		// toggles.
		Assert.Equal(("Intro", 100f, true, false, false), (e.Playing(), pawn.health, objects[0].activeSelf, objects[1].activeSelf, objects[2].activeSelf));
		Run(0.3f);
		// When the intro ends, the enemy becomes vulnerable and the done list is enabled.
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
		GameObject boss = Enemy<OutroBehaviour>(0, 0, new[] { Clip("Fall", 2), Loop("Weak"), Clip("Dying", 2), Loop("Dead"), Clip("Destroy", 2) }, (b, p) =>
		{
			(b._fallAnimation, b._vulnerableAnimation, b._alternateVulnerableAnimation, b._dyingAnimation, b._deadAnimation, b._destroyAnimation) = ("Fall", "Weak", "WeakAlt", "Dying", "Dead", "Destroy");
			(b._toggleWhenDying, b._toggleWhenDone) = (new[] { toggles[0] }, new[] { toggles[1] });
		});
		GameObject e = Enemy<MultipleDeathBehaviour>(5, 0, new[] { Clip("Death", 3), Clip("DeathZap", 3) }, (b, p) =>
		{
			b._animationName = "Death";
			b._deathAnimPairs.Add(new MultipleDeathBehaviour.DeathTypeAnimPair { damageType = DamageType.LIGHTNING, animationName = "DeathZap" });
		});
		Run(0.1f);
		// Zero health on the boss starts its fall.
		boss.Get<Pawn>().health = 0f;
		// The LIGHTNING kill selects the paired "DeathZap" clip.
		Hit(e, DamageType.LIGHTNING, 100f, Vector2.zero);
		Run(0.05f);
		Assert.Equal(("Fall", 0f, "DeathZap"), (boss.Playing(), boss.Get<Pawn>().damage, e.Playing()));
		Hit(e, DamageType.STANDARD, 10f, Vector2.zero);
		Run(0.2f);
		// A further hit on the dead enemy keeps its death clip.
		Assert.Equal(("Weak", "DeathZap"), (boss.Playing(), e.Playing()));
		Hit(boss, DamageType.STANDARD, 10f, Vector2.zero);
		Run(0.05f);
		// A hit while Weak starts the dying clip and turns off the dying toggle.
		Assert.Equal(("Dying", false), (boss.Playing(), toggles[0].activeSelf));
		Run(0.2f);
		Assert.Equal(("Dead", "DeathZap"), (boss.Playing(), e.Playing()));
		Hit(boss, DamageType.STANDARD, 10f, Vector2.zero);
		Run(0.05f);
		Is("Destroy", boss);
		Run(0.2f);
		// Hitting the Dead boss plays Destroy, then Idle, and enables the done toggle.
		Assert.Equal(("Idle", true), (boss.Playing(), toggles[1].activeSelf));
		e.Get<Pawn>().health = 100f;
		Run(0.05f);
		Hit(e, DamageType.STANDARD, 100f, Vector2.zero);
		Run(0.05f);
		// With no pair for STANDARD, the default "Death" clip is used.
		Is("Death", e);
	}

	[Fact]
	public void AChaseSwitchedOffByDeathHandsOverToADeathThatHoldsItsClip()
	{
		ObjectTarget target = Target(5, 0);
		GameObject e = Enemy<DeathBehaviour>(0, 0, new[] { Clip("Death", 2), Loop("Walk") }, (d, p) =>
		{
			(d._animationName, p.Get<NothingBehaviour>().enabled) = ("Death", false);
			// The chase is added to a child outside the types list, so only DisableOnPawnDeath
			// switches it off.
			GameObject chase = Child(p.Get<BehaviourManager>().gameObject, "Chase");
			FollowBehaviour f = chase.AddComponent<FollowBehaviour>();
			(f._animationName, f._target, f._distance, f._speed) = ("Walk", target, 8f, 4f);
			p.AddComponent<ObjectTarget>()._targets = new[] { p };
			(p.AddComponent<DisableOnPawnDeath>()._target, p.GetComponent<DisableOnPawnDeath>()._objects) = (p.GetComponent<ObjectTarget>(), new List<GameObject> { chase });
		});
		Run(0.1f);
		Is("Walk", e);
		Hit(e, DamageType.STANDARD, 100f, Vector2.zero);
		Run(0.5f);
		// Death still holds its clip at 0.5 s.
		Is("Death", e);
	}

	[Fact]
	public void ShieldFacesNonZeroHitsAndPushableScalesMassWhilePushed()
	{
		GameObject s = Enemy<ShieldBehaviour>(0, 0, new[] { Clip("Shield", 2) }, (b, p) => (b._animationName, b._shieldedPawn) = ("Shield", p.Get<Pawn>()));
		GameObject e = Enemy<PushableBehaviour>(10, 0, new[] { Loop("Pushed") }, (b, p) =>
			(b._animationName, b._massMultiplier, b._onlyPushWhenDamaged, b._pushTimeLimit) = ("Pushed", 4f, true, 0.5f));
		Rigidbody2D body = e.GetComponent<Rigidbody2D>();
		body.velocity = new Vector2(3, 0);
		// A zero-damage BLIND hit raises no shield; the pushable keeps mass 1 and its velocity.
		Hit(s, DamageType.BLIND, 0f, new Vector2(-3, 0), 2f);
		Run(0.1f);
		Assert.Equal(("Idle", "Idle", 1f), (s.Playing(), e.Playing(), body.mass));
		Hit(s, DamageType.STANDARD, 5f, new Vector2(0, 3));
		Hit(e, DamageType.STANDARD, 5f, new Vector2(9, 0));
		Run(0.1f);
		// A non-zero hit from above turns the shield up. The damaged pushable scales its mass by
		// _massMultiplier 4.
		Assert.Equal(("Shield", Vector2.up, "Pushed", 4f), (s.Playing(), Facing(s).normalized, e.Playing(), body.mass));
		Run(0.2f);
		Is("Idle", s);
		Run(0.3f);
		// _pushTimeLimit 0.5 ends the push, restores mass 1 and keeps the body's velocity of
		// (3,0).
		Assert.Equal(("Idle", 1f, new Vector2(3, 0)), (e.Playing(), body.mass, body.velocity));
		Hit(e, DamageType.STANDARD, 5f, new Vector2(9, 0));
		Run(0.1f);
		Assert.Equal(("Pushed", 4f), (e.Playing(), body.mass));
		body.velocity = Vector2.zero;
		Run(0.05f);
		// Stopping the body ends the push early.
		Assert.Equal(("Idle", 1f), (e.Playing(), body.mass));
	}

	[Fact]
	public void FollowBandEdgesNeitherStartNorEndIt()
	{
		ObjectTarget target = Target(5, 0);
		// With speed 0 the enemy never moves, so only the target's distance decides.
		GameObject e = Enemy<FollowBehaviour>(0, 0, new[] { Loop("Walk") }, (b, p) => (b._animationName, b._target, b._distance, b._minDistance, b._speed) = ("Walk", target, 5f, 2f, 0f));
		// At exactly 5 the chase neither starts nor ends, and at exactly 2 it neither starts nor
		// ends; 5.1 and 1.9 end it.
		foreach (var (x, clip) in new[] { (5f, "Idle"), (4f, "Walk"), (5f, "Walk"), (5.1f, "Idle"), (2f, "Idle"), (3f, "Walk"), (2f, "Walk"), (1.9f, "Idle") })
		{
			target.transform.position = new Vector3(x, 0);
			Run(0.05f);
			// Including x in the tuple names the failing step.
			Assert.Equal((x, clip), (x, e.Playing()));
		}
	}

	[Fact]
	public void AttackTargetWaitsForRangeAndCooldownAndAimsWhileItCanTurn()
	{
		ObjectTarget target = Target(4, 0);
		GameObject e = Enemy<AttackTargetBehaviour>(0, 0, new[] { Clip("Bite", 3) }, (b, p) => (b._animationName, b._targetObject, b._range, b._cooldown) = ("Bite", target, 3f, 1f));
		Run(0.1f);
		// The target at 4 is outside range 3.
		Is("Idle", e);
		target.transform.position = new Vector3(2, 0);
		Run(0.05f);
		Assert.Equal(("Bite", Vector2.right), (e.Playing(), Facing(e)));
		target.transform.position = new Vector3(0, 2);
		Run(0.1f);
		// The attack keeps turning toward the target while the bite plays.
		Assert.Equal(Vector2.up, Facing(e));
		Run(0.2f);
		Is("Idle", e);
		Run(0.9f);
		Is("Idle", e);
		Run(0.1f);
		// The 1 s cooldown keeps the enemy idle through 0.9 s, and it bites again 0.1 s later.
		Is("Bite", e);
	}
}

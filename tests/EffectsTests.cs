/*
 * Each test builds a small scene inside Engine.Build, advances simulated time with Run (seconds)
 * or Step (frames), then asserts on the positions, active flags, colours, sorting and sprite
 * frames that gameplay effect components produce. The fields hold what a test builds so its
 * asserts can reach those objects after Build returns. xUnit creates a fresh instance per test, so
 * nothing carries between tests through the fields. Asserts placed right after Build show that
 * enable-time work has already run by then, while parenting done on Start only shows after one
 * Step. Many asserts check a value just before and just after a configured time.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Clip = tk2dSpriteAnimationClip;
using Pair = SortingLayerByDirection.DirectionLayerPair;

// Spawners, helpers, camera and effects.
public class EffectsTests : GameTest
{
	/// <summary>
	/// Opaque pure red, shared as flash colour, mesh vertex colour and sprite tint.
	/// </summary>
	static readonly Color Red = new Color(1, 0, 0, 1);

	// Set in Engine.Build; a new instance per test.
	GameObject player, body, art, shadow, target, flag, wall, blocker, room, hidden, doomed, hider, shown, parent, child, mover,
		near, toward, root, follower, lead, leash, trail, rig, arena, bounds, cam, shaker, corpse, swing, pulse, stretch, flip, swapper, walker, scaler;
	/// <summary>
	/// Some of these play different roles per test: sprite is the corpse body, the flipped art or
	/// the flip source.
	/// </summary>
	tk2dSprite sprite, glow, adapted, tinted, swap, ignore, scaled, copy, faded, tk, hero, first, second, leader, synced;

	/// <summary>
	/// The optional setter runs before the component is returned, so it is configured inside the
	/// same Build callback that creates it.
	/// </summary>
	static T Add<T>(GameObject go, System.Action<T> set = null) where T : Component { T c = go.AddComponent<T>(); set?.Invoke(c); return c; }
	/// <summary>
	/// z defaults to 0; where a Vector2 is expected, such as a collider size, the implicit
	/// conversion drops z.
	/// </summary>
	static Vector3 V(float x, float y, float z = 0) => new Vector3(x, y, z);
	static void Put(GameObject go, float x, float y) => go.transform.position = V(x, y);
	/// <summary>
	/// The position is set after parenting, through transform.position, so x and y are world
	/// coordinates even under a parent.
	/// </summary>
	static GameObject At(string name, float x, float y, Transform parent = null, params System.Type[] c) { GameObject go = Make(name, parent, c); Put(go, x, y); return go; }
	static GameObject Off(GameObject go) { go.SetActive(false); return go; }
	/// <summary>
	/// Reads activeSelf, so an object under an inactive parent still counts as on.
	/// </summary>
	static bool On(GameObject go) => go.activeSelf;
	static GameObject Player(float x = 0) { GameObject p = At("Player", x, 0, null, typeof(Rigidbody2D)); p.tag = "Player"; return p; }
	static BoxCollider2D Box(GameObject go, float w, float h, bool trigger = false) => Add<BoxCollider2D>(go, b => { b.size = V(w, h); b.isTrigger = trigger; });
	static Rigidbody2D Body(GameObject go) => go.GetComponent<Rigidbody2D>();
	static Vector3 P(GameObject go) => go.transform.position;
	static tk2dSprite Sprite(GameObject go, float alpha = 1) => Add<tk2dSprite>(go, s => s.color = new Color(1, 1, 1, alpha));
	/// <summary>
	/// Instantiate appends "(Clone)", so the prefab itself never matches; FindObjectsOfType leaves
	/// out inactive objects, so deactivated clones are not counted.
	/// </summary>
	static GameObject[] Clones(string name) => Object.FindObjectsOfType<Transform>().Where(t => t.name == name + "(Clone)").Select(t => t.gameObject).ToArray();
	static void Step(int frames = 1) { for (int i = 0; i < frames; i++) Engine.Step(); }
	static void Near(Vector3 e, Vector3 a, float t = 0.02f) => Assert.True((e - a).magnitude < t, e + " expected, got " + a);
	/// <summary>
	/// Inclusive at both ends: Near(0.5f, a) accepts a from 0.48 to 0.52.
	/// </summary>
	static void Near(float e, float a, float t = 0.02f) => Assert.InRange(a, e - t, e + t);
	/// <summary>
	/// Drops alpha, so colour checks through the vector Near compare only red, green and blue.
	/// </summary>
	static Vector3 Rgb(Color c) => V(c.r, c.g, c.b);

	// Level "L" loaded, the player away.
	static LevelSettings Level()
	{
		LevelLoader loader = LevelScene.Boot();
		LevelScene.Level("L", l => l._startPoint.transform.position = V(100, 100));
		loader.CleanLoadLevel("L");
		Run(1);
		return loader.CurrentLevel;
	}

	/// <summary>
	/// Definitions carry only a name, in the given order, so sprite ids are list indices: in
	/// "HeroShadow", jump is 0, idle 1 and run 2.
	/// </summary>
	static tk2dSpriteCollectionData Frames(string name, params string[] frames) =>
		Add<tk2dSpriteCollectionData>(Make(name), d => { d.spriteCollectionName = name; d.spriteDefinitions = frames.Select(f => new tk2dSpriteDefinition { name = f }).ToArray(); });

	// Twice each triangle's signed area (< 0: clockwise).
	static float[] Windings(Vector2[] p, int[] t) => Enumerable.Range(0, t.Length / 3).Select(i => Vector3.Cross(p[t[3 * i + 1]] - p[t[3 * i]], p[t[3 * i + 2]] - p[t[3 * i]]).z).ToArray();

	[Fact]
	public void CollidersSpawnerSpawnsAndAnnounces()
	{
		// The level is loaded first because spawned orbs are expected under its
		// spawnedObjectHolder.
		LevelSettings level = Level();
		CollidersSpawner spawner = null;
		Engine.Build(() =>
		{
			// The zone's only collider is a 2x2 box centred at (10, 0), so every spawn must fall
			// within 1 of that point.
			GameObject prefab = At("Orb", 0, -50, null, typeof(Rigidbody2D)), zone = Make("Zone"), go = Make("Spawner");
			Box(At("Box", 10, 0, zone.transform), 2, 2);
			spawner = Add<CollidersSpawner>(go, s => { s._colliderHolder = zone.transform; s._spawnTime = 0.5f; s._objectPrefab = prefab; });
			// Equal minimum and maximum fix the speed at 5.
			Add<SpawnerVelocityModifier>(go, m => m._minVelocity = m._maxVelocity = 5);
			Add<EnableOnSpawnerSpawn>(Make("Listener"), e => { e._spawners = new ObjectSpawner[] { spawner }; e._objectsToEnable = new[] { flag = Off(Make("Flag")) }; });
			// A 1x20 wall centred at x 5 stands between the spawner and the zone, with its near
			// face at x 4.5.
			Box(wall = Off(At("Wall", 5, 0)), 1, 20).gameObject.layer = (int)LayerType.LEVEL_BOUNDS;
			// The 3x3 blocker covers the whole zone box, on the OTHER layer.
			Box(blocker = Off(At("Blocker", 10, 0)), 3, 3).gameObject.layer = (int)LayerType.OTHER;
		});
		var at = new List<Vector3>();
		spawner.SpawnedObject += () => at.Add(P(Clones("Orb").Last()));
		// At one spawn per 0.5 s, 1.05 s leaves room for exactly the two orbs asserted next.
		Run(1.05f);
		GameObject[] orbs = Clones("Orb");
		Assert.True(orbs.Length == 2 && On(flag) && orbs.All(o => o.transform.parent == level.spawnedObjectHolder));
		Assert.True(Mathf.Abs(at[0].x - 10) <= 1 && Mathf.Abs(at[0].y) <= 1);
		// The velocity is the unit direction from the origin to the spawn point times 5: a spawn
		// at (10, 0.5) gives about (4.99, 0.25).
		Near(((Vector2)at[0]).normalized * 5, Body(orbs[0]).velocity, 0.001f);
		// A wall blocks it, the guaranteed ratio places it short of the wall, the cancel layer cancels.
		wall.SetActive(true);
		// With _stopAtLayer matching the now active wall, another second adds no orb.
		spawner._stopAtLayer = LayerType.LEVEL_BOUNDS;
		Run(1);
		Assert.Equal(2, Clones("Orb").Length);
		// Ratio 1 forces two more spawns in the next second, so at reaches four entries, and the
		// last x lies between 0 and the wall face at 4.5.
		spawner._guaranteedSpawnRatio = 1;
		Run(1);
		Assert.True(at.Count == 4 && at[3].x > 0 && at[3].x < 4.5f);
		wall.SetActive(false);
		blocker.SetActive(true);
		// With the blocker over the zone on the cancel layer, the count stays at four.
		spawner._cancelOnLayer = LayerType.OTHER;
		Run(1);
		Assert.Equal(4, Clones("Orb").Length);
	}

	/// <summary>
	/// The method is static, so no Build or Step is needed; the box keeps Unity's default 1x1 size.
	/// </summary>
	[Fact]
	public void CollidersArePickedByAreaAndPointsLieInside()
	{
		GameObject zone = Make("Zone");
		Add<BoxCollider2D>(At("Box", -10f, 0f, zone.transform));
		Add<CircleCollider2D>(At("Circle", 10f, 0f, zone.transform), c => c.radius = 1f);
		// 400 draws at pi/(1+pi) ≈ 0.758 give about 303 circle hits; the asserted range allows
		// about 33 either way.
		Vector3[] points = Enumerable.Range(0, 400).Select(i => CollidersSpawner.FindRandomPointInColliders(zone.transform)).ToArray();
		// Areas 1 and pi: about 76% land in the circle.
		Assert.InRange(points.Count(p => p.x > 0f), 270, 335);
		// Each point also lies inside the collider it was picked from: within 1 of (10, 0), or
		// inside the unit square around (-10, 0).
		Assert.All(points, p => Assert.True(p.x > 0f ? (p - V(10f, 0f)).magnitude <= 1f : Mathf.Abs(p.x + 10f) <= 0.5f && Mathf.Abs(p.y) <= 0.5f));
	}

	[Fact]
	public void ExpandingCircleSpawnsOnAGrowingRing()
	{
		ExpandingCircleSpawner ring = null;
		// The ring is centred at (1, 1), and with zero width each orb should sit on the current
		// radius, which grows from 3 to 4.
		Engine.Build(() => ring = Add<ExpandingCircleSpawner>(At("Ring", 1, 1), s => { s._startSize = 3; s._endSize = 4; s._ringWidth = 0; s._spawnTime = 0.25f; s._objectPrefab = At("Orb", 0, -50); }));
		Run(1.2f);
		float[] radii = Clones("Orb").Select(o => (P(o) - V(1, 1)).magnitude).ToArray();
		Assert.InRange(radii.Length, 3, 4);
		// The lower bound 3.2 means no orb appears at the start radius.
		Assert.All(radii, r => Assert.InRange(r, 3.2f, 4.001f));
		Assert.Equal(radii.OrderBy(r => r), radii);
		// The spawner object ends inactive once its expansion is done.
		Assert.False(On(ring.gameObject));
	}

	[Fact]
	public void CollideTriggersAddAndHide()
	{
		LevelSettings level = Level();
		AddObjectOnCollide add = null;
		Engine.Build(() =>
		{
			GameObject trigger = Make("Trigger", (room = Make("Room")).transform);
			// A 1x1 trigger at the origin, so its right edge is at x 0.5.
			Box(trigger, 1, 1, true);
			add = Add<AddObjectOnCollide>(trigger, a => { a._objectPrefab = Off(Make("Fx")); a._lifeTime = 1; a._reuseObject = true; });
			Add<DisableOnCollide>(trigger, d => { d._objectToDisable = hidden = Make("Hidden"); d._reenableTime = 2; });
			body = At("Body", 5, 0, null, typeof(Rigidbody2D), typeof(BoxCollider2D));
			body.layer = (int)LayerType.JOTUN_ATTACK;
			Sprite(Make("Art", body.transform));
			Add<SpawnCollisionFXOnCollide>(body, s => s._objectPrefab = Off(Make("Spark")));
		});
		// Each hit moves the body in, steps, moves it back to x 5 and steps again, giving one
		// entry and one exit.
		System.Action<float> hit = x => { Put(body, x, 0); Step(); Put(body, 5, 0); Step(); };
		// At x 0.9 the body's default 1x1 box spans 0.4 to 1.4 and overlaps the trigger between
		// 0.4 and 0.5.
		hit(0.9f);
		GameObject fx = Clones("Fx").Single(), spark = Clones("Spark").Single();
		// The spark at the contact, behind the sprite, under the level.
		Assert.True(On(fx) && fx.transform.parent == room.transform && !On(hidden) && On(spark) && spark.transform.parent == level.spawnedObjectHolder);
		Near(V(0.5f, 0, -0.0001f), P(spark), 0.00001f);
		// A hit restarts the lifetime; an active spark stays.
		Run(0.6f);
		hit(0);
		Near(V(0.5f, 0, -0.0001f), P(spark), 0.00001f);
		// 0.6 + 0.9 s is 1.5 s after the first hit, past the 1 s lifetime, so fx stays on only
		// because the second hit restarted it; 0.2 s more passes 1.1 s since that hit.
		Run(0.9f);
		Assert.True(On(fx));
		Run(0.2f);
		// With _reuseObject set, an expired object is only deactivated, not destroyed.
		Assert.True(!On(fx) && fx != null);
		// Hidden returns about 2 s after the first hit; the second hit, 0.6 s later, did not delay
		// it.
		Run(0.3f);
		Assert.True(On(hidden));
		// Without reuse each hit instantiates a new Fx, which is destroyed when its lifetime ends.
		add._reuseObject = false;
		spark.SetActive(false);
		hit(0);
		// The inactive spark is reactivated rather than cloned again, and it now sits at the new
		// contact x 0.
		Assert.True(On(fx) && On(spark) && Clones("Spark").Length == 1);
		Near(V(0, 0, -0.0001f), P(spark), 0.00001f);
		Run(1.1f);
		Assert.True(fx == null);
		// With no sprite, the spark is placed from the body.
		Object.DestroyImmediate(body.transform.GetChild(0).gameObject);
		spark.SetActive(false);
		hit(0.9f);
		Near(V(0.5f, 0), P(spark), 0.00001f);
	}

	[Fact]
	public void TimedRandomParentPositionAndPersistent()
	{
		GameObject[] picks = null;
		Engine.Build(() =>
		{
			Add<DelayedDestroy>(doomed = Make("Doomed"), d => d._timeBeforeDestroy = 1);
			Add<DelayedDisable>(hider = Make("Hider"), d => d._timeBeforeDisable = 1);
			Add<DelayedEnable>(Make("Enabler"), d => { d._timeBeforeEnable = 1; d._goToEnable.Add(shown = Off(Make("Shown"))); });
			Add<DelayedTargetDisable>(Make("Disabler"), d => { d._timeBeforeDisable = 1; d._target = target = Make("Target"); });
			// Exactly one of A, B and C stays active, as asserted below.
			Add<RandomEnable>(Make("Random"), r => r._selectFrom = picks = new[] { Make("A"), Make("B"), Make("C") });
			Add<AssignToParentOnStart>(child = Make("Child"), a => a._parent = (parent = Make("Parent")).transform);
			Transform marker = At("Marker", 3, 4).transform;
			player = Player();
			GameObject go = Make("Positioner");
			// Both components sit on the positioner; the player still moves to the marker at (3,
			// 4) even though its PlayerTarget is on the positioner.
			Add<ChangePositionOnEnable>(go, c => { c._targetPosition = marker; c._objectToMove = mover = Make("Mover"); });
			Add<ChangeTargetPositionOnEnable>(go, c => { c._target = Add<PlayerTarget>(go); c.position = marker; });
		});
		// Moved on enable; parented on Start.
		Assert.Single(picks, p => On(p));
		Near(V(3, 4), P(mover));
		Near(V(3, 4), P(player));
		Assert.Null(child.transform.parent);
		// Start runs during this Step, so the child is parented only now.
		Step();
		Assert.Same(parent.transform, child.transform.parent);
		Run(0.9f);
		// All four delays are 1 s: nothing has fired at 0.9 s, and all four have fired by 1.1 s.
		Assert.True(doomed != null && On(hider) && !On(shown) && On(target));
		Run(0.2f);
		Assert.True(doomed == null && On(shown) && !On(target) && !On(hider));
		// Only the first Keeper survives, and outlives the scene.
		SceneManager.Register("Next", () => Make("NextLevel"));
		GameObject keeper = null, extra = null;
		Engine.Build(() => Add<PersistentObject>(keeper = Make("Keeper")));
		Engine.Build(() => Add<PersistentObject>(extra = Make("Keeper")));
		SceneManager.LoadScene("Next");
		Step();
		// Unity's == null is true for destroyed objects, so this shows that the second Keeper was
		// destroyed and the first kept.
		Assert.True(extra == null && keeper != null);
	}

	[Fact]
	public void DistanceAndHeadingToggles()
	{
		Rigidbody2D runner = null;
		Engine.Build(() =>
		{
			PlayerTarget target = Add<PlayerTarget>(player = Player(10));
			Add<EnableIfCloseToTarget>(Make("Watcher"), e => { e._objectToToggle = near = Make("Near"); e._distance = 5; e._target = target; });
			runner = Add<Rigidbody2D>(Make("Runner"));
			Add<EnableIfGoingTowardTarget>(runner.gameObject, e => { e._objectToToggle = toward = Make("Toward"); e._maxDistance = 20; e._minTowardRatio = 0.5f; e._target = target; });
			Make("Camera", null, typeof(Camera), typeof(tk2dCamera)).tag = "MainCamera";
			// _root is non-public, so reflection sets it; the check uses the object tagged
			// MainCamera.
			Add<GameObjectDisableDistance>(Make("Checker"), g => g.GetType().GetField("_root", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(g, root = At("Root", 20, 0)));
		});
		// Sets the runner's velocity and the player's x, steps once, then reports whether toward
		// is on.
		System.Func<float, float, float, bool> heading = (vx, vy, px) => { runner.velocity = V(vx, vy); Put(player, px, 0); Step(); return On(toward); };
		Step();
		Assert.True(!On(near) && !On(toward) && On(root));
		// (1, 0) points straight at the player at (10, 0) and passes the 0.5 minimum ratio; (0, 1)
		// is perpendicular and fails it.
		Assert.True(heading(1, 0, 10));
		Assert.False(heading(0, 1, 10));
		// The player at x 4 is within 5 of the watcher.
		heading(1, 0, 4);
		Assert.True(On(near));
		// Past 20 away it is off, heading or not.
		Assert.False(heading(1, 0, 25));
		// Every 0.5 s by distance to the camera, the range shrinking with zoom.
		System.Func<float, float, bool> rootAt = (x, t) => { Put(root, x, 0); Run(t); return On(root); };
		// After the move to x 40 the root stays on for 0.3 s and is off by 0.6 s, once a distance
		// check has run.
		Assert.True(rootAt(40, 0.3f));
		Assert.False(rootAt(40, 0.3f));
		// Zoom 4 shrinks the range, so x 20, which was in range at the start, now turns the root
		// off.
		JotunUtil.ExplorationCamera.ZoomFactor = 4;
		Assert.False(rootAt(20, 0.5f));
	}

	[Fact]
	public void FollowHelpersTrackTheirSources()
	{
		Pawn pawn = null;
		Engine.Build(() =>
		{
			PlayerTarget target = Add<PlayerTarget>(player = Player());
			pawn = Add<Pawn>(Make("Pawn", player.transform));
			Add<SetLocalPositionBaseOnVelocity>(trail = Make("Trail", player.transform), s => s._rigidBody = Body(player));
			Add<FollowObjectMovement>(follower = At("Follower", 5, 5), f => { f._followObject = target; f._targetOffset = V(0, 1); f._moveSpeed = 2; });
			Add<LeadPawnMovement>(lead = At("Lead", 5, 5), l => { l._followObject = target; l._adjustSpeedMove = 100; l._stopSpeedTriggerTime = 1; l._adjustSpeedStop = 1; });
			Add<LeashTowardsObject>(leash = At("Leash", -10, 0), l => { l._followObject = target; l._leashDistance = 2; l._speed = 1; });
			// Art takes its depth from Body's height; the shadow copies it with offset 0.5.
			SpriteSortLocation sort = Add<SpriteSortLocation>(art = Make("Art", (body = At("Body", 0, 2)).transform));
			Add<CopySpriteSortLocation>(shadow = Make("Shadow", body.transform), c => { c._source = sort; c._offset = 0.5f; });
		});
		Step();
		Put(body, 0, -3);
		Step();
		// Depth 0.01 per unit of height; the copy in the same frame.
		Near(-0.03f, P(art).z, 0.0001f);
		Near(0.47f, P(shadow).z, 0.0001f);
		Run(0.6f);
		// From (5, 5), the follower reaches the player plus the (0, 1) offset within 0.6 s.
		Near(V(0, 1), P(follower));
		// The lead keeps ahead; the trail stays behind.
		Body(player).velocity = V(3, 0);
		Run(0.5f);
		// At 3/s, the lead stays 2 ahead of the player.
		Near(P(player) + V(2, 0), P(lead));
		Body(player).velocity = Vector2.zero;
		Run(1.5f);
		Near(V(-0.85f, 0), trail.transform.localPosition);
		// ResetPawn puts the lead back on the player at once.
		pawn.ResetPawn();
		Near(P(player), P(lead));
		// The leash closes to 2 from the player at up to 1/s.
		Assert.InRange(P(leash).x, -8.3f, -8.1f);
		// A mirrored x scale moves the trail to +0.85 on the next moving step.
		player.transform.localScale = V(-1, 1, 1);
		Body(player).velocity = V(3, 0);
		Step();
		Near(V(0.85f, 0), trail.transform.localPosition);
	}

	[Fact]
	public void CameraFollowsInsideBounds()
	{
		CameraController controller = null;
		Engine.Build(() =>
		{
			PlayerTarget target = Add<PlayerTarget>(player = Player());
			// The 4x4 bounds move with the player, so the camera may trail it by up to 2 on each
			// axis.
			Add<VelocityModifiedCameraBounds>(bounds = Make("Bounds", player.transform), b => { b._followObject = target; b._size = V(4, 4); });
			controller = Add<CameraController>(rig = Make("Rig"));
			rig.transform.position = V(0, 0, -10);
			// The arena starts inactive; while it is active, its DisablePlayerDynamicCameraBounds
			// turns the player's bounds off.
			Add<CameraBounds>(arena = Off(At("Arena", 50, 0)), b => b._size = V(2, 2));
			arena.AddComponent<DisablePlayerDynamicCameraBounds>();
		});
		System.Action<float> at = x => Near(V(x, 0, -10), P(rig));
		Step();
		// Held in the player's bounds, then closing at 5 x 0.5 (still), x 2 at 10/s.
		Put(player, 20, 0);
		Step();
		// A jump to x 20 brings the camera to 18 in one step, the nearest point that keeps the
		// player inside the 4-wide bounds.
		at(18);
		Run(0.4f);
		at(19);
		Body(player).velocity = V(10, 0);
		Run(0.5f);
		at(P(player).x - 1);
		Body(player).velocity = Vector2.zero;
		// UpdateCamera(true) goes straight to x 25, where the player ends after 0.5 s at 10/s from
		// 20.
		controller.UpdateCamera(true);
		at(25);
		arena.SetActive(true);
		Assert.False(On(bounds));
		Step();
		// With the arena active, the camera reaches x 49 in a single step.
		at(49);
		arena.SetActive(false);
		Assert.True(On(bounds));
		Step();
		// Back on the player's bounds, the camera stops at 27, 2 from the player at 25.
		at(27);
	}

	[Fact]
	public void ScreenShakeAndUIAnchors()
	{
		UICameraAnchor[] anchors = null;
		Engine.Build(() =>
		{
			(cam = Make("Camera", Make("Rig").transform, typeof(Camera), typeof(tk2dCamera))).tag = "MainCamera";
			// The shake starts inactive and runs once enabled: 1 s long, at most 0.5 off, changing
			// every 0.1 s.
			Add<ScreenShake>(shaker = Off(Make("Shake")), s => { s._Time = 1; s._intensity = 0.5f; s._interval = 0.1f; });
			Make("UICamera", null, typeof(Camera)).tag = "UICamera";
			anchors = new[] { tk2dBaseSprite.Anchor.UpperLeft, tk2dBaseSprite.Anchor.MiddleCenter, tk2dBaseSprite.Anchor.LowerRight, tk2dBaseSprite.Anchor.MiddleLeft, tk2dBaseSprite.Anchor.UpperCenter }
				.Select(a => Add<UICameraAnchor>(Make(a.ToString()), u => u.AnchorPoint = a)).ToArray();
		});
		// The offsets mirror each other: LowerRight negates UpperLeft, MiddleCenter is zero, and
		// MiddleLeft and UpperCenter keep only their off-centre axis.
		Assert.Equal(new[] { new Vector2(30, -16.875f), Vector2.zero, new Vector2(-30, 16.875f), new Vector2(30, 0), new Vector2(0, -16.875f) }, anchors.Select(a => a.AnchorOffsetPixels));
		shaker.SetActive(true);
		// Frames 1-20 vs 43-59: shrinking.
		float[] m = Enumerable.Range(0, 59).Select(i => { Step(); return cam.transform.localPosition.magnitude; }).ToArray();
		Assert.InRange(m.Take(20).Max(), 0.2f, 0.5f);
		Assert.InRange(m.Skip(42).Max(), 0.001f, 0.2f);
		Run(0.05f);
		// Once the second is over, the offset is exactly zero, not just near it.
		Assert.Equal(Vector3.zero, cam.transform.localPosition);
	}

	[Fact]
	public void FadesEndTheirSequences()
	{
		tk2dSprite[] sprites = new tk2dSprite[5];
		var fades = new SequentiableBehaviour[6];
		MeshFilter filter = null;
		Engine.Build(() =>
		{
			sprite = Sprite(Make("Body", (corpse = Make("Corpse")).transform));
			filter = Add<MeshFilter>(Make("Blood", corpse.transform), f => f.sharedMesh = new Mesh { vertices = new Vector3[2], colors = new[] { Red, Red } });
			fades[5] = Add<FadeAndDestroy>(Make("Fader"), f => { f._target = corpse; f._timeBeforeFade = 0.5f; f._fadeTime = 1; });
			for (int i = 0; i < 5; i++)
			{
				GameObject target = Make("Target" + i);
				// The loop index is cast to FadeType, so slot i holds the i-th enum value.
				var type = (FadeEverything.FadeType)i;
				sprites[i] = Sprite(target, 0.8f);
				Add<MeshFilter>(Make("Plain", target.transform), f => f.sharedMesh = new Mesh { vertices = new Vector3[2] });
				fades[i] = Add<FadeEverything>(Make("Fade" + i), f => { f._targets.Add(target); f._fadeTime = 1; f._fadeType = type; });
			}
		});
		var ended = new HashSet<SequentiableBehaviour>();
		foreach (SequentiableBehaviour f in fades) f.SequenceCompleted += s => ended.Add(s);
		// Rounding to three places lets exact equality work on faded alphas.
		System.Func<float[]> alphas = () => sprites.Select(s => (float)System.Math.Round(s.color.a, 3)).ToArray();
		// FADE_IN, FADE_OUT, FADE_IN_ALPHA_ONE, FADE_IN_ZERO_TO_ONE, FADE_OUT_ONE_TO_ZERO.
		Assert.Equal(new[] { 0, 0.8f, 0.8f, 0, 1 }, alphas());
		Run(0.45f);
		Assert.True(sprite.color.a == 1 && ended.Count == 0);
		// FadeAndDestroy: 0.5 s, then its sprite and mesh fade.
		Run(0.55f);
		// At 1 s the 0.5 s wait is over and half of the 1 s fade has passed, giving 0.5.
		Near(0.5f, sprite.color.a);
		// The mesh's vertex colours keep their red and fade their alpha the same way.
		Assert.All(filter.mesh.colors, c => Near(V(1, 0, 0.5f), V(c.r, c.g, c.a)));
		// FADE_IN has returned to 0.8, FADE_OUT reached 0, FADE_IN_ALPHA_ONE went from 0.8 to 1,
		// and the last two reached 1 and 0.
		Assert.Equal(new[] { 0.8f, 0, 1, 1, 0 }, alphas());
		Assert.DoesNotContain(fades[5], ended);
		Run(0.55f);
		// By 1.55 s the corpse is destroyed and all six behaviours have raised SequenceCompleted.
		Assert.True(sprite.color.a == 0 && corpse == null && ended.Count == 6);
	}

	[Fact]
	public void ColourChangesOverTime()
	{
		SpriteRenderer plain = null;
		Tk2dFadeOverTime fader = null;
		Engine.Build(() =>
		{
			fader = Add<Tk2dFadeOverTime>((faded = Sprite(Make("Faded"))).gameObject, f => { f._fadeTime = 1; f._finalAlpha = 0.5f; });
			Add<ChangeColorOnStart>(Make("Changer"), c => { c._sprite = plain = Add<SpriteRenderer>(Make("Plain")); c._newColor = Color.black; c._changeTime = 1; });
			Add<Tk2dChangeColorOnStart>(Make("TkChanger"), c => { c._sprite = tk = Sprite(Make("Tk")); c._startColor = Color.white; c._endColor = Color.black; c._changeTime = 1; });
			hero = Sprite(Make("Hero", Player().transform));
			GameObject flash = Make("Flash", null, typeof(MeshRenderer));
			Add<ChangeTargetColor>(flash, c => { c._objectTarget = Add<PlayerTarget>(flash); c._flashColor = Red; c._animationTime = 1; });
		});
		// The flash has already made the hero's sprite red during Build.
		Assert.Equal(Red, hero.color);
		Run(0.5f);
		// Halfway through the fade: 1 - 0.5 × (1 - 0.5) = 0.75.
		Near(0.75f, faded.color.a);
		Run(0.55f);
		// The fade ends exactly on 0.5, and the fader disables itself.
		Assert.True(faded.color.a == 0.5f && !fader.enabled);
		// After the 1 s animations both changers reach black, and the hero's flash ends on white.
		Assert.Equal(new[] { Color.black, Color.black, Color.white }, new[] { plain.color, tk.color, hero.color });
	}

	[Fact]
	public void MotionEffects()
	{
		Engine.Build(() =>
		{
			// With random speed, angle and start off and smoothstep disabled, the swing and pulse
			// are deterministic.
			Add<BackAndForthRotation>(swing = Make("Swing"), r => { r._randomRotationSpeed = r._randomRotationAngle = 0; r._useSmoothstep = r._startAtRandomRotation = false; });
			Add<BackAndForthScale>(pulse = Make("Pulse"), s => { s._randomScaleSpeed = 0; s._useSmoothstep = s._startAtRandomScale = false; s._maxScale = V(3, 3, 3); });
			Add<RandomLinearScaleWithVariance>(stretch = Make("Stretch"), r => { r._minScale = 1; r._maxScale = 3; r._varianceX = 0.1f; });
			sprite = Sprite(Make("Art", (flip = Make("Flip")).transform));
			Add<RandomSpriteFlipAndScale>(flip, r => { r._keepAspectRatio = true; r._minScale = V(1, 5); r._maxScale = V(2, 9); });
		});
		// Speed 0.5 from the middle: an end at 1 s, the other 2 s later.
		Step(61);
		// The swing has reached 10 degrees; its other end, -10, reads back as 350 through
		// eulerAngles.
		Near(10, swing.transform.eulerAngles.z, 0.1f);
		Near(V(3, 3, 3), pulse.transform.localScale);
		Run(2);
		Near(350, swing.transform.eulerAngles.z, 0.1f);
		Near(Vector3.one, pulse.transform.localScale);
		Vector3 s1 = stretch.transform.localScale;
		// y lies between 1 and 3, and x differs from y by at most the 0.1 variance ratio.
		Assert.True(s1.y >= 1 && s1.y <= 3 && Mathf.Abs(s1.x / s1.y - 1) <= 0.1f);
		var flips = new HashSet<bool>();
		for (int i = 0; i < 20; i++)
		{
			// Disabling and re-enabling re-rolls the flip and scale.
			flip.SetActive(false);
			flip.SetActive(true);
			flips.Add(sprite.FlipX);
			Vector3 s = flip.transform.localScale;
			// With the aspect kept, y equals x, which stays inside the x range 1 to 2; z is left
			// at 1.
			Assert.True(s.x == s.y && s.x >= 1 && s.x <= 2 && s.z == 1);
		}
		Assert.Equal(2, flips.Count);
	}

	[Fact]
	public void SortingLayers()
	{
		BehaviourManager manager = null;
		Engine.Build(() =>
		{
			manager = Add<BehaviourManager>(Off(Make("Hero")));
			Add<SortingLayerByDirection>(art = Make("Art", null, typeof(MeshRenderer)), s =>
			{
				s._directionObject = manager;
				s._directionLayerPairs = new[] { new Pair { direction = Vector2.up, layer = "Back", zLocalPosition = 0.1f }, new Pair { direction = -Vector2.up, layer = "Front", zLocalPosition = -0.1f } };
			});
			Add<ChangeSortingLayerOnEnable>(swapper = Off(Make("Swapper")), c => { c._sprite = glow = Sprite(Make("Glow")); c._sortingLayerName = "Overlay"; });
		});
		manager.lastActiveDirection = Vector2.up;
		Step();
		Assert.Equal("Back", art.GetComponent<Renderer>().sortingLayerName);
		// (0.3, -1) is closest to the down pair, so Front and its z of -0.1 apply.
		manager.lastActiveDirection = V(0.3f, -1);
		Step(2);
		Assert.Equal("Front", art.GetComponent<Renderer>().sortingLayerName);
		Near(-0.1f, art.transform.localPosition.z, 0.0001f);
		swapper.SetActive(true);
		// The layer changes during SetActive itself, without a Step.
		Assert.Equal("Overlay", glow.CachedRenderer.sortingLayerName);
	}

	[Fact]
	public void PolygonColliderMesh()
	{
		// A counter-clockwise L of area 3, so twice its area is 6.
		Vector2[] shape = { V(0, 0), V(2, 0), V(2, 1), V(1, 1), V(1, 2), V(0, 2) };
		GameObject floor = At("Floor", 5, 5);
		// The collider offset (1, 0) shifts every mesh vertex 1 to the right.
		PolygonCollider2D collider = Add<PolygonCollider2D>(floor, c => { c.points = shape; c.offset = V(1, 0); });
		floor.AddComponent<CreateMeshFromPolygonCollider>().CreateMesh();
		Mesh mesh = floor.GetComponent<MeshFilter>().sharedMesh;
		Vector2[] vertices = mesh.vertices.Select(v => (Vector2)v).ToArray();
		Assert.Equal(shape.Select(p => p + Vector2.right), vertices);
		float[] windings = Windings(vertices, mesh.triangles);
		// Six points give four triangles, all clockwise even though the points run
		// counter-clockwise.
		Assert.True(windings.Length == 4 && windings.All(w => w < 0));
		Near(-6, windings.Sum(), 0.001f);
		// UVs map the mesh bounds, x 1 to 3 and y 0 to 2, onto 0 to 1, so vertex (3, 1) gets (1,
		// 0.5).
		Assert.Equal(new Vector2(1, 0.5f), mesh.uv[2]);
		Assert.False(collider.enabled);
		// A notched polygon given clockwise (twice its area is 9).
		Vector2[] comb = { V(0, 2), V(1, 1), V(1.5f, 2), V(2, 1), V(3, 2), V(3, 0), V(0, 0) };
		// Seven points give five triangles, and Triangulator accepts the clockwise input directly.
		float[] cut = Windings(comb, new Triangulator(comb).Triangulate());
		Assert.True(cut.Length == 5 && cut.All(w => w < 0));
		Near(-9, cut.Sum(), 0.001f);
	}

	[Fact]
	public void Tk2dColourEffectsAndManagers()
	{
		Tk2dColorManager manager = null;
		Tk2dChangeBaseColorOnTriggerEnter zone = null;
		Engine.Build(() =>
		{
			Add<Tk2dAlphaGlow>((glow = Sprite(Make("Glow"))).gameObject, g => g._animatedSprites = new[] { glow });
			Add<Tk2dAnimationAdapter>((adapted = Sprite(Make("Adapted"))).gameObject, a => a.color = Red);
			// A 1x1 trigger at the origin adds black as base colour to what enters it.
			zone = Add<Tk2dChangeBaseColorOnTriggerEnter>(Box(Make("Zone"), 1, 1, true).gameObject, c => c._newBaseColor = Color.black);
			walker = At("Walker", 5, 0, null, typeof(Rigidbody2D), typeof(BoxCollider2D));
			manager = (tinted = Sprite(Make("Art", walker.transform))).gameObject.AddComponent<Tk2dColorManager>();
			swap = Add<tk2dSprite>(Make("Swap", null, typeof(Tk2dColorSwapColorManager)), s => s.color = new Color(0.3f, 0.6f, 0.9f, 1));
			ignore = Add<tk2dSprite>(Make("Ignore", null, typeof(Tk2dIgnoreColorManager)), s => s.color = Red);
			Add<Tk2dChangeSpriteScale>(scaler = Off(Make("Scaler")), c => { c._sprite = scaled = Sprite(Make("Scaled")); c._scale = V(0, 1, 1); });
			(sprite = Sprite(Make("Source"))).FlipX = true;
			Add<Tk2dCopySpriteFlip>(Make("Copier"), c => { c._sourceSprite = sprite; c._targetSprite = copy = Sprite(Make("Copy")); });
		});
		Assert.True(copy.FlipX);
		Step();
		// After one step the glow starts at half alpha, and the adapter has passed red to its
		// sprite.
		Assert.Equal(new[] { new Color(1, 1, 1, 0.5f), Red }, new[] { glow.color, adapted.color });
		Run(0.5f);
		Near(0.75f, glow.color.a, 0.001f);
		// Managers wake on a base colour change and ease to it.
		Assert.False(manager.enabled);
		Put(walker, 0, 0);
		Step();
		// Entering the zone adds black as base colour and enables the manager.
		Assert.True(tinted.baseColor == Color.black && manager.enabled);
		Run(0.55f);
		Near(Vector3.zero, Rgb(tinted.color), 0.001f);
		// Switched off and on, the zone leaves another source's same tint when the body goes.
		tinted.AddBaseColor(Color.black);
		zone.enabled = false;
		zone.enabled = true;
		Put(walker, 5, 0);
		Step();
		Assert.Equal(Color.black, tinted.baseColor);
		tinted.RemoveBaseColor(Color.black);
		Assert.Equal(Color.white, tinted.baseColor);
		swap.AddBaseColor(Color.white);
		ignore.AddBaseColor(Color.white);
		// Adding white as base colour turns the swap's mesh RGB white, with a mesh alpha of 0.6.
		Near(V(1, 1, 1), Rgb(swap.meshColor), 0.0001f);
		Near(0.6f, swap.meshColor.a, 0.0001f);
		// The ignoring sprite keeps red as its colour while its mesh colour is white.
		Assert.True(ignore.color == Red && ignore.meshColor == Color.white);
		scaler.SetActive(true);
		// On enable the scale is set, but the renderer stays on until the next step turns it off.
		Assert.True(scaled.scale == V(0, 1, 1) && scaled.CachedRenderer.enabled);
		Step();
		Assert.False(scaled.CachedRenderer.enabled);
	}

	[Fact]
	public void Tk2dClippingCrossfadeAndSync()
	{
		tk2dClippedSprite clipped = null;
		tk2dSpriteCollectionData frames = Frames("Hero", "idle", "run", "jump"), shade = Frames("HeroShadow", "jump", "idle", "run");
		Engine.Build(() =>
		{
			GameObject clipper = Make("Clipper");
			BoxCollider2D box = Box(clipper, 2, 4);
			Add<Tk2dClipSprites>(clipper, c => c._cutoffBoundsCollider = box);
			// At scale 3 the sprite spans -1.25 to 1.75, against the box's -1 to 1.
			clipped = Add<tk2dClippedSprite>(At("Clipped", 0.25f, 0, clipper.transform));
			clipped.transform.localScale = V(3, 3, 1);
			(first = Sprite(Make("First"))).SetSprite(frames, 0);
			Add<Tk2dCrossfadeAnimation>(Make("Crossfade"), c => { c._firstSprite = first; c._secondSprite = second = Sprite(Make("Second")); c._fadeTime = 0.5f; });
			(leader = Sprite(Make("Leader"))).SetSprite(frames, 1);
			Add<SyncTk2dSprite>((synced = Sprite(Make("Synced"))).gameObject, s => { s._leaderSprite = leader; s._possibleData.Add(shade); });
		});
		Step();
		// A 3 unit sprite past the box by 0.75 right, 0.25 left.
		Near(V(0.75f, 1), clipped.clipTopRight, 0.0001f);
		// Left cut 0.25 / 3 = 1/12, right edge (3 - 0.75) / 3 = 0.75; the 4-high box cuts nothing
		// vertically.
		Near(V(1 / 12f, 0), clipped.clipBottomLeft, 0.0001f);
		// Same frame name in the matching collection; flip copied.
		Assert.True(synced.Collection == shade && synced.spriteId == 2);
		leader.SetSprite(frames, 2);
		leader.FlipX = true;
		Step();
		// "jump" is id 0 in HeroShadow.
		Assert.True(synced.spriteId == 0 && synced.FlipX);
		// Hidden and shown again on the same frame, the leader is followed again.
		leader.CachedRenderer.enabled = false;
		Step();
		leader.CachedRenderer.enabled = true;
		Step();
		Assert.True(synced.CachedRenderer.enabled);
		var shown = new HashSet<int>();
		for (int i = 0; i < 120; i++)
		{
			Step();
			Near(1, first.color.a + second.color.a, 0.001f);
			// The second sprite always shows the frame after the first's, wrapping from 2 to 0.
			Assert.Equal((first.spriteId + 1) % 3, second.spriteId);
			shown.Add(first.spriteId);
		}
		Assert.Equal(3, shown.Count);
	}

	[Fact]
	public void Tk2dAnimationsPlayQueueAndDestroy()
	{
		tk2dSpriteAnimator boom = null, looper = null, queue = null;
		Engine.Build(() =>
		{
			tk2dSpriteAnimation library = Add<tk2dSpriteAnimation>(Make("Library"), l => l.clips = new[] { new Clip("a", 10, Clip.WrapMode.Once, 3), new Clip("b", 10, Clip.WrapMode.Once, 2), new Clip("loop", 10, Clip.WrapMode.Loop, 4) });
			boom = Add<tk2dSpriteAnimator>(Make("Boom"), a => a.Library = library);
			Add<Tk2dDestroyWhenAnimationDone>(boom.gameObject, d => d._animators = new[] { boom });
			looper = Add<tk2dSpriteAnimator>(Off(Make("Looper")), a => { a.Library = library; a.defaultClipId = 2; });
			Add<Tk2dPlayAnimationWhenEnabled>(looper.gameObject, p => p._animator = looper);
			queue = Add<tk2dSpriteAnimator>(Off(Make("Queue")), a => a.Library = library);
			Add<Tk2dPlayQueuedAnimationWhenEnabled>(queue.gameObject, q => { q._animator = queue; q._animQueue = new[] { "a", "b" }; });
		});
		boom.Play("a");
		looper.gameObject.SetActive(true);
		queue.gameObject.SetActive(true);
		Assert.True(looper.IsPlaying("loop") && queue.IsPlaying("a"));
		Run(0.25f);
		// At 0.25 s boom still exists and the looper is on frame 2.
		Assert.True(boom != null && looper.CurrentFrame == 2);
		Run(0.1f);
		// By 0.35 s clip a has finished: boom is destroyed and the queue has moved on to b.
		Assert.True(boom == null && queue.IsPlaying("b"));
		Run(0.25f);
		// By 0.6 s b has ended, and the animator stops with b as its current clip.
		Assert.True(!queue.Playing && queue.CurrentClip.name == "b");
	}
}

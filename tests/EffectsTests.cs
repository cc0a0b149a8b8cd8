using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Clip = tk2dSpriteAnimationClip;
using Pair = SortingLayerByDirection.DirectionLayerPair;

// Issue 12: spawners, object helpers, camera and visual effects, each run in a small scene.
public class EffectsTests : GameTest
{
	static readonly Color Red = new Color(1f, 0f, 0f, 1f);

	// Scene helpers. Inside Engine.Build, fields set here are in place before Awake.
	static T Add<T>(GameObject go, System.Action<T> set = null) where T : Component { T c = go.AddComponent<T>(); set?.Invoke(c); return c; }
	static Vector3 V(float x, float y, float z = 0f) => new Vector3(x, y, z);
	static GameObject At(string name, float x, float y, Transform parent = null) { GameObject go = Make(name, parent); go.transform.position = V(x, y); return go; }
	static GameObject Off(GameObject go) { go.SetActive(false); return go; }
	static GameObject Player(float x = 0f) { GameObject p = At("Player", x, 0f); p.tag = "Player"; p.AddComponent<Rigidbody2D>(); return p; }
	static Rigidbody2D Body(GameObject go) => go.GetComponent<Rigidbody2D>();
	static Vector3 P(GameObject go) => go.transform.position;
	static tk2dSprite Sprite(GameObject go, float alpha = 1f) => Add<tk2dSprite>(go, s => s.color = new Color(1f, 1f, 1f, alpha));
	static GameObject[] Clones(string name) => Object.FindObjectsOfType<Transform>().Where(t => t.name == name + "(Clone)").Select(t => t.gameObject).ToArray();
	static void Step(int frames = 1) { for (int i = 0; i < frames; i++) Engine.Step(); }
	static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.02f) => Assert.True((expected - actual).magnitude < tolerance, expected + " expected, got " + actual);
	static void Near(float expected, float actual, float tolerance = 0.02f) => Assert.InRange(actual, expected - tolerance, expected + tolerance);
	static Vector3 Rgb(Color c) => V(c.r, c.g, c.b);

	static tk2dSpriteCollectionData Frames(string name, params string[] frames) => Add<tk2dSpriteCollectionData>(Make(name), d =>
	{
		d.spriteCollectionName = name;
		d.spriteDefinitions = frames.Select(f => new tk2dSpriteDefinition { name = f }).ToArray();
	});

	// A booted loader with level "L" loaded, its start (and the player) out of the way.
	static LevelSettings Level()
	{
		LevelLoader loader = LevelScene.Boot();
		LevelScene.Level("L", l => l._startPoint.transform.position = V(100f, 100f));
		loader.CleanLoadLevel("L");
		Run(1f);
		return loader.CurrentLevel;
	}

	// Twice the signed area of each triangle: negative when clockwise.
	static float[] Windings(Vector2[] p, int[] t) => Enumerable.Range(0, t.Length / 3).Select(i =>
		(p[t[3 * i + 1]].x - p[t[3 * i]].x) * (p[t[3 * i + 2]].y - p[t[3 * i]].y) - (p[t[3 * i + 1]].y - p[t[3 * i]].y) * (p[t[3 * i + 2]].x - p[t[3 * i]].x)).ToArray();

	// Job 1
	[Fact]
	public void CollidersSpawnerSpawnsInItsZoneLaunchedAndAnnounced()
	{
		LevelSettings level = Level();
		CollidersSpawner spawner = null;
		GameObject flag = null, wall = null, blocker = null;
		Engine.Build(() =>
		{
			GameObject prefab = At("Orb", 0f, -50f), zone = Make("Zone"), go = Make("Spawner");
			prefab.AddComponent<Rigidbody2D>();
			Add<BoxCollider2D>(At("Box", 10f, 0f, zone.transform), b => b.size = V(2f, 2f));
			spawner = Add<CollidersSpawner>(go, s => { s._colliderHolder = zone.transform; s._spawnTime = 0.5f; s._objectPrefab = prefab; });
			Add<SpawnerVelocityModifier>(go, m => m._minVelocity = m._maxVelocity = 5f);
			flag = Off(Make("Flag"));
			Add<EnableOnSpawnerSpawn>(Make("Listener"), e => { e._spawners = new ObjectSpawner[] { spawner }; e._objectsToEnable = new[] { flag }; });
			wall = Off(At("Wall", 5f, 0f));
			wall.layer = (int)LayerType.LEVEL_BOUNDS;
			Add<BoxCollider2D>(wall, b => b.size = V(1f, 20f));
			blocker = Off(At("Blocker", 10f, 0f));
			blocker.layer = (int)LayerType.OTHER;
			Add<BoxCollider2D>(blocker, b => b.size = V(3f, 3f));
		});
		// Where each orb was when announced, after its modifier ran.
		var at = new List<Vector3>();
		spawner.SpawnedObject += () => at.Add(Clones("Orb").Last().transform.position);
		Run(1.05f);
		GameObject[] orbs = Clones("Orb");
		Assert.True(orbs.Length == 2 && flag.activeSelf && orbs.All(o => o.transform.parent == level.spawnedObjectHolder));
		for (int i = 0; i < 2; i++)
		{
			Assert.True(Mathf.Abs(at[i].x - 10f) <= 1f && Mathf.Abs(at[i].y) <= 1f);
			Near(((Vector2)at[i]).normalized * 5f, Body(orbs[i]).velocity, 0.001f);
			Object.Destroy(orbs[i]);
		}
		// A wall in between blocks the spawn, unless the guaranteed ratio places it off the wall.
		wall.SetActive(true);
		spawner._stopAtLayer = LayerType.LEVEL_BOUNDS;
		Run(1f);
		Assert.True(Clones("Orb").Length == 0 && at.Count == 2);
		spawner._guaranteedSpawnRatio = 1f;
		Run(1f);
		Assert.Equal(4, at.Count);
		Assert.All(at.Skip(2), p => Assert.InRange(p.x, 0f, 4.5f));
		// A collider of the cancel layer over the point cancels it.
		foreach (GameObject orb in Clones("Orb")) Object.Destroy(orb);
		wall.SetActive(false);
		blocker.SetActive(true);
		spawner._cancelOnLayer = LayerType.OTHER;
		Run(1f);
		Assert.Empty(Clones("Orb"));
	}

	[Fact]
	public void CollidersArePickedByAreaAndPointsLieInside()
	{
		GameObject zone = Make("Zone");
		Add<BoxCollider2D>(At("Box", -10f, 0f, zone.transform));
		Add<CircleCollider2D>(At("Circle", 10f, 0f, zone.transform), c => c.radius = 1f);
		Vector3[] points = Enumerable.Range(0, 400).Select(i => CollidersSpawner.FindRandomPointInColliders(zone.transform)).ToArray();
		// Areas 1 and pi: about 76% land in the circle.
		Assert.InRange(points.Count(p => p.x > 0f), 270, 335);
		Assert.All(points, p => Assert.True(p.x > 0f ? (p - V(10f, 0f)).magnitude <= 1f : Mathf.Abs(p.x + 10f) <= 0.5f && Mathf.Abs(p.y) <= 0.5f));
	}

	[Fact]
	public void ExpandingCircleSpawnerSpawnsOnAGrowingRingThenStops()
	{
		ExpandingCircleSpawner ring = null;
		Engine.Build(() =>
		{
			GameObject prefab = At("Orb", 0f, -50f);
			ring = Add<ExpandingCircleSpawner>(At("Ring", 1f, 1f), s => { s._startSize = 3f; s._endSize = 4f; s._ringWidth = 0f; s._spawnTime = 0.25f; s._objectPrefab = prefab; });
		});
		Run(1.2f);
		float[] radii = Clones("Orb").Select(o => (P(o) - ring.transform.position).magnitude).ToArray();
		Assert.InRange(radii.Length, 3, 4);
		Assert.All(radii, r => Assert.InRange(r, 3.2f, 4.001f));
		Assert.Equal(radii.OrderBy(r => r), radii);
		Assert.False(ring.gameObject.activeSelf);
	}

	// Job 2
	[Fact]
	public void CollideTriggersAddAndHideObjects()
	{
		LevelSettings level = Level();
		AddObjectOnCollide add = null;
		GameObject room = null, hidden = null, body = null;
		Engine.Build(() =>
		{
			GameObject prefab = Off(Make("Fx")), trigger = Make("Trigger", (room = Make("Room")).transform);
			Add<BoxCollider2D>(trigger, b => b.isTrigger = true);
			add = Add<AddObjectOnCollide>(trigger, a => { a._objectPrefab = prefab; a._lifeTime = 1f; a._reuseObject = true; });
			Add<DisableOnCollide>(trigger, d => { d._objectToDisable = hidden = Make("Hidden"); d._reenableTime = 2f; });
			body = At("Body", 5f, 0f);
			body.layer = (int)LayerType.JOTUN_ATTACK;
			body.AddComponent<Rigidbody2D>();
			body.AddComponent<BoxCollider2D>();
			Sprite(Make("Art", body.transform));
			Add<SpawnCollisionFXOnCollide>(body, s => s._objectPrefab = Off(Make("Spark")));
		});
		System.Action<float> hit = x => { body.transform.position = V(x, 0f); Step(); body.transform.position = V(5f, 0f); Step(); };
		hit(0.9f);
		GameObject fx = Clones("Fx").Single(), spark = Clones("Spark").Single();
		Assert.True(fx.activeSelf && fx.transform.parent == room.transform && !hidden.activeSelf);
		// The spark at the contact, just behind the sprite, in the level's spawned objects.
		Assert.True(spark.activeSelf && spark.transform.parent == level.spawnedObjectHolder);
		Near(V(0.5f, 0f, -0.0001f), P(spark), 0.00001f);
		// A second hit restarts the lifetime; at its end the object is kept, off, for reuse.
		Run(0.6f);
		hit(0f);
		Near(V(0.5f, 0f, -0.0001f), P(spark), 0.00001f);
		Run(0.9f);
		Assert.True(fx.activeSelf);
		Run(0.2f);
		Assert.True(!fx.activeSelf && fx != null);
		Run(0.3f);
		Assert.True(hidden.activeSelf);
		add._reuseObject = false;
		spark.SetActive(false);
		hit(0f);
		Assert.True(fx.activeSelf && spark.activeSelf && Clones("Spark").Length == 1);
		Near(V(0f, 0f, -0.0001f), P(spark), 0.00001f);
		Run(1.1f);
		Assert.True(fx == null);
	}

	// Job 3
	[Fact]
	public void DelayedTogglesFireAfterTheirDelays()
	{
		GameObject doomed = null, hider = null, shown = null, target = null, selfOff = null;
		Engine.Build(() =>
		{
			Add<DelayedDestroy>(doomed = Make("Doomed"), d => d._timeBeforeDestroy = 1f);
			Add<DelayedDisable>(hider = Make("Hider"), d => d._timeBeforeDisable = 1f);
			shown = Off(Make("Shown"));
			Add<DelayedEnable>(Make("Enabler"), d => { d._timeBeforeEnable = 1f; d._goToEnable.Add(shown); });
			target = Make("Target");
			Add<DelayedTargetDisable>(Make("TargetDisabler"), d => { d._timeBeforeDisable = 1f; d._target = target; });
			Add<DelayedTargetDisable>(selfOff = Make("NoTarget"), d => d._timeBeforeDisable = 1f);
		});
		Run(0.9f);
		Assert.True(doomed != null && hider.activeSelf && !shown.activeSelf && target.activeSelf && selfOff.activeSelf);
		// Re-enabling restarts the full delay.
		hider.SetActive(false);
		hider.SetActive(true);
		Run(0.2f);
		Assert.True(doomed == null && shown.activeSelf && !target.activeSelf && !selfOff.activeSelf && hider.activeSelf);
		Run(0.9f);
		Assert.False(hider.activeSelf);
	}

	[Fact]
	public void RandomParentAndPositionChangesHappenOnTheirMessages()
	{
		GameObject[] picks = null;
		GameObject parent = null, child = null, mover = null, player = null, positioner = null;
		Engine.Build(() =>
		{
			picks = new[] { Make("A"), Make("B"), Make("C") };
			Add<RandomEnable>(Make("Random"), r => r._selectFrom = picks);
			Add<AssignToParentOnStart>(child = Make("Child"), a => a._parent = (parent = Make("Parent")).transform);
			GameObject marker = At("Marker", 3f, 4f);
			mover = Make("Mover");
			player = Player();
			positioner = Make("Positioner");
			Add<ChangePositionOnEnable>(positioner, c => { c._targetPosition = marker.transform; c._objectToMove = mover; });
			Add<ChangeTargetPositionOnEnable>(positioner, c => { c._target = Add<PlayerTarget>(positioner); c.position = marker.transform; });
		});
		Assert.Single(picks, p => p.activeSelf);
		Assert.Null(child.transform.parent);
		Step();
		Assert.Same(parent.transform, child.transform.parent);
		Near(V(3f, 4f), P(mover));
		Near(V(3f, 4f), P(player));
		mover.transform.position = Vector3.zero;
		positioner.SetActive(false);
		positioner.SetActive(true);
		Near(V(3f, 4f), P(mover));
	}

	[Fact]
	public void TargetTogglesFollowDistanceAndHeading()
	{
		GameObject player = null, near = null, toward = null, runner = null;
		Engine.Build(() =>
		{
			player = Player(10f);
			PlayerTarget target = Add<PlayerTarget>(Make("Targets"));
			Add<EnableIfCloseToTarget>(Make("Watcher"), e => { e._objectToToggle = near = Make("Near"); e._distance = 5f; e._target = target; });
			runner = Make("Runner", null, typeof(Rigidbody2D));
			Add<EnableIfGoingTowardTarget>(runner, e => { e._objectToToggle = toward = Make("Toward"); e._maxDistance = 20f; e._minTowardRatio = 0.5f; e._target = target; });
		});
		Step();
		Assert.False(near.activeSelf || toward.activeSelf);
		Body(runner).velocity = V(1f, 0f);
		Step();
		Assert.True(toward.activeSelf);
		Body(runner).velocity = V(0f, 1f);
		Step();
		Assert.False(toward.activeSelf);
		Body(runner).velocity = V(1f, 0f);
		player.transform.position = V(30f, 0f);
		Step();
		Assert.False(toward.activeSelf);
		player.transform.position = V(4f, 0f);
		Step();
		Assert.True(near.activeSelf && toward.activeSelf);
	}

	[Fact]
	public void DisableDistanceIsCheckedEveryHalfSecondAndShrinksWithZoom()
	{
		tk2dCamera camera = null;
		GameObject root = null;
		Engine.Build(() =>
		{
			GameObject cam = Make("Camera", null, typeof(Camera));
			cam.tag = "MainCamera";
			camera = Add<tk2dCamera>(cam);
			root = At("Root", 20f, 0f);
			// A serialized private field, as the scene file sets it.
			Add<GameObjectDisableDistance>(Make("Checker"), g => typeof(GameObjectDisableDistance).GetField("_root", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(g, root));
		});
		Step();
		Assert.True(root.activeSelf);
		root.transform.position = V(40f, 0f);
		Run(0.3f);
		Assert.True(root.activeSelf);
		Run(0.3f);
		Assert.False(root.activeSelf);
		root.transform.position = V(20f, 0f);
		camera.ZoomFactor = 4f;
		Run(0.5f);
		Assert.False(root.activeSelf);
		root.transform.position = V(5f, 0f);
		Run(0.5f);
		Assert.True(root.activeSelf);
	}

	[Fact]
	public void OnlyTheFirstPersistentObjectOfANameSurvives()
	{
		GameObject first = null, second = null;
		UnityEngine.SceneManagement.SceneManager.Register("Next", () => Make("NextLevel"));
		Engine.Build(() => Add<PersistentObject>(first = Make("Keeper")));
		Engine.Build(() => Add<PersistentObject>(second = Make("Keeper")));
		Assert.True(second == null);
		UnityEngine.SceneManagement.SceneManager.LoadScene("Next");
		Step();
		Assert.True(first != null && GameObject.Find("NextLevel") != null);
	}

	// Job 4
	[Fact]
	public void FollowLeadAndLeashHelpersTrackThePlayer()
	{
		GameObject player = null, follower = null, lead = null, leash = null;
		Pawn pawn = null;
		Engine.Build(() =>
		{
			pawn = Add<Pawn>(Make("Pawn", (player = Player()).transform));
			PlayerTarget target = Add<PlayerTarget>(Make("Targets"));
			Add<FollowObjectMovement>(follower = At("Follower", 5f, 5f), f => { f._followObject = target; f._targetOffset = V(0f, 1f); f._moveSpeed = 2f; });
			Add<LeadPawnMovement>(lead = At("Lead", 5f, 5f), l => { l._followObject = target; l._adjustSpeedMove = 100f; l._stopSpeedTriggerTime = 1f; l._adjustSpeedStop = 1f; });
			Add<LeashTowardsObject>(leash = At("Leash", -10f, 0f), l => { l._followObject = target; l._leashDistance = 2f; l._speed = 1f; });
		});
		Near(Vector3.zero, P(follower));
		Step();
		Near(Vector3.zero, P(lead));
		Run(0.6f);
		Near(V(0f, 1f), P(follower));
		// Moving, the lead keeps ahead along the velocity; still, it waits, then drifts back slowly.
		Body(player).velocity = V(3f, 0f);
		Run(0.5f);
		Near(P(player) + V(2f, 0f), P(lead));
		Body(player).velocity = Vector2.zero;
		Vector3 held = P(lead);
		Run(0.9f);
		Near(held, P(lead));
		Run(0.6f);
		Assert.InRange(held.x - P(lead).x, 0.2f, 0.6f);
		pawn.ResetPawn();
		Near(P(player), P(lead));
		// The leash closes on the point 2 toward the player at up to 1 a second, slowing near it.
		Assert.InRange(P(leash).x, -8.3f, -8.1f);
	}

	[Fact]
	public void VelocityOffsetAndSortDepthFollowTheirSources()
	{
		GameObject player = null, trail = null, body = null, art = null, shadow = null;
		Engine.Build(() =>
		{
			player = Player(10f);
			Add<SetLocalPositionBaseOnVelocity>(trail = Make("Trail", player.transform), s => s._rigidBody = Body(player));
			body = At("Body", 0f, 2f);
			SpriteSortLocation sort = Add<SpriteSortLocation>(art = Make("Art", body.transform));
			Add<CopySpriteSortLocation>(shadow = Make("Shadow", body.transform), c => { c._source = sort; c._offset = 0.5f; });
		});
		Step();
		// Depth 0.01 a unit of height; the copy follows in the same frame.
		Near(0.02f, P(art).z, 0.0001f);
		Near(0.52f, P(shadow).z, 0.0001f);
		body.transform.position = V(0f, -3f);
		Step();
		Near(-0.03f, P(art).z, 0.0001f);
		Near(0.47f, P(shadow).z, 0.0001f);
		Body(player).velocity = V(0f, 3f);
		Step();
		Near(V(0f, -0.85f), trail.transform.localPosition);
		player.transform.localScale = V(-1f, 1f, 1f);
		Body(player).velocity = V(3f, 0f);
		Step();
		Body(player).velocity = Vector2.zero;
		Step();
		Near(V(0.85f, 0f), trail.transform.localPosition);
	}

	// Job 5
	[Fact]
	public void CameraFollowsThePlayerInsideTheActiveBounds()
	{
		GameObject player = null, rig = null, arena = null, dynamicBounds = null;
		CameraController controller = null;
		Engine.Build(() =>
		{
			player = Player();
			PlayerTarget target = Add<PlayerTarget>(Make("Targets"));
			Add<VelocityModifiedCameraBounds>(dynamicBounds = Make("Bounds", player.transform), b => { b._followObject = target; b._size = V(4f, 4f); });
			controller = Add<CameraController>(rig = Make("Rig"));
			rig.transform.position = V(0f, 0f, -10f);
			Add<CameraBounds>(arena = Off(At("Arena", 50f, 0f)), b => b._size = V(2f, 2f));
			arena.AddComponent<DisablePlayerDynamicCameraBounds>();
		});
		Step();
		// Teleported away, the camera is held inside the player's bounds, then closes in at speed 5
		// times 0.5 for a still player.
		player.transform.position = V(20f, 0f);
		Step();
		Near(V(18f, 0f, -10f), P(rig), 0.001f);
		Run(0.4f);
		Near(V(19f, 0f, -10f), P(rig));
		// At 10 units a second the modifier is 2: the camera keeps pace.
		Body(player).velocity = V(10f, 0f);
		Run(0.5f);
		Near(P(player) + V(-1f, 0f, -10f), P(rig));
		Body(player).velocity = Vector2.zero;
		controller.UpdateCamera(true);
		Near(V(25f, 0f, -10f), P(rig));
		// An arena's bounds take over while it is on, and the player's come back after.
		arena.SetActive(true);
		Assert.False(dynamicBounds.activeSelf);
		Step();
		Near(V(49f, 0f, -10f), P(rig));
		arena.SetActive(false);
		Assert.True(dynamicBounds.activeSelf);
		Step();
		Near(V(27f, 0f, -10f), P(rig));
	}

	[Fact]
	public void ScreenShakeShrinksAndLeavesTheCameraAtRest()
	{
		GameObject camera = null, shaker = null;
		Engine.Build(() =>
		{
			camera = Make("Camera", Make("Rig").transform, typeof(Camera), typeof(tk2dCamera));
			camera.tag = "MainCamera";
			Add<ScreenShake>(shaker = Off(Make("Shake")), s => { s._Time = 1f; s._intensity = 0.5f; s._interval = 0.1f; });
		});
		shaker.SetActive(true);
		// Offsets of frames 1-20 and 43-59: the later ones within the shrunk intensity.
		float[] m = Enumerable.Range(0, 59).Select(i => { Step(); return camera.transform.localPosition.magnitude; }).ToArray();
		Assert.InRange(m.Take(20).Max(), 0.2f, 0.5f);
		Assert.InRange(m.Skip(42).Max(), 0.001f, 0.2f);
		Run(0.05f);
		Assert.Equal(Vector3.zero, camera.transform.localPosition);
	}

	[Fact]
	public void UICameraAnchorsBleedOutwardButNotTheCentre()
	{
		UICameraAnchor[] anchors = null;
		Engine.Build(() =>
		{
			Make("UICamera", null, typeof(Camera)).tag = "UICamera";
			anchors = new[] { tk2dBaseSprite.Anchor.UpperLeft, tk2dBaseSprite.Anchor.MiddleCenter, tk2dBaseSprite.Anchor.LowerRight }
				.Select(a => Add<UICameraAnchor>(Make(a.ToString()), u => u.AnchorPoint = a)).ToArray();
		});
		Assert.Equal(new[] { new Vector2(30f, -16.875f), Vector2.zero, new Vector2(-30f, 16.875f) }, anchors.Select(a => a.AnchorOffsetPixels));
		// A 10 unit high view over 1080 pixels.
		float unit = 10f / 1080f;
		Near(V(-5f * 16f / 9f + 30f * unit, 5f - 16.875f * unit), anchors[0].transform.position, 0.001f);
		Near(Vector3.zero, anchors[1].transform.position, 0.001f);
	}

	// Job 6
	[Fact]
	public void FadeAndDestroyFadesEverySpriteThenDestroysTheTarget()
	{
		GameObject target = null;
		FadeAndDestroy fader = null;
		tk2dSprite sprite = null;
		SpriteRenderer renderer = null;
		MeshFilter filter = null;
		Engine.Build(() =>
		{
			sprite = Sprite(Make("Body", (target = Make("Corpse")).transform));
			renderer = Add<SpriteRenderer>(Make("Shadow", target.transform));
			filter = Add<MeshFilter>(Make("Blood", target.transform), f => f.sharedMesh = new Mesh { vertices = new Vector3[2], colors = new[] { Red, Red } });
			fader = Add<FadeAndDestroy>(Make("Fader"), f => { f._target = target; f._timeBeforeFade = 0.5f; f._fadeTime = 1f; });
		});
		int ended = 0;
		fader.SequenceCompleted += s => ended++;
		Run(0.45f);
		Assert.Equal(1f, sprite.color.a);
		Run(0.55f);
		Near(0.5f, sprite.color.a);
		Near(0.5f, renderer.color.a);
		Assert.All(filter.mesh.colors, c => Near(V(1f, 0f, 0.5f), V(c.r, c.g, c.a)));
		Assert.Equal(0, ended);
		Run(0.55f);
		Assert.True(sprite.color.a == 0f && target == null && ended > 0);
	}

	[Fact]
	public void FadeEverythingRunsEachFadeType()
	{
		var types = (FadeEverything.FadeType[])System.Enum.GetValues(typeof(FadeEverything.FadeType));
		tk2dSprite[] sprites = new tk2dSprite[5];
		FadeEverything[] fades = new FadeEverything[5];
		Text text = null;
		Engine.Build(() =>
		{
			for (int i = 0; i < 5; i++)
			{
				GameObject target = Make("Target" + i);
				FadeEverything.FadeType type = types[i];
				sprites[i] = Sprite(target, 0.8f);
				fades[i] = Add<FadeEverything>(Make("Fade" + i), f => { f._targets.Add(target); f._fadeTime = 1f; f._fadeType = type; });
			}
			text = Add<Text>(Make("Label", sprites[0].transform));
		});
		var ended = new HashSet<SequentiableBehaviour>();
		foreach (FadeEverything f in fades) f.SequenceCompleted += s => ended.Add(s);
		System.Func<float[]> alphas = () => sprites.Select(s => (float)System.Math.Round(s.color.a, 3)).ToArray();
		// FADE_IN, FADE_OUT, FADE_IN_ALPHA_ONE, FADE_IN_ZERO_TO_ONE, FADE_OUT_ONE_TO_ZERO.
		Assert.Equal(new[] { 0f, 0.8f, 0.8f, 0f, 1f }, alphas());
		Assert.Equal(0f, text.color.a);
		Run(0.5f);
		Near(0.4f, sprites[0].color.a);
		Assert.Empty(ended);
		Run(0.55f);
		Assert.Equal(new[] { 0.8f, 0f, 1f, 1f, 0f }, alphas());
		Assert.True(text.color.a == 1f && ended.Count == 5);
	}

	[Fact]
	public void ColourChangesRunOverTheirTimes()
	{
		tk2dSprite faded = null, tk = null, hero = null;
		SpriteRenderer plain = null;
		Tk2dFadeOverTime fader = null;
		Engine.Build(() =>
		{
			fader = Add<Tk2dFadeOverTime>((faded = Sprite(Make("Faded"))).gameObject, f => { f._fadeTime = 1f; f._finalAlpha = 0.5f; });
			Add<ChangeColorOnStart>(Make("Changer"), c => { c._sprite = plain = Add<SpriteRenderer>(Make("Plain")); c._newColor = Color.black; c._changeTime = 1f; });
			Add<Tk2dChangeColorOnStart>(Make("TkChanger"), c => { c._sprite = tk = Sprite(Make("Tk")); c._startColor = Color.white; c._endColor = Color.black; c._changeTime = 1f; });
			hero = Sprite(Make("Hero", Player().transform));
			GameObject flash = Make("Flash", null, typeof(MeshRenderer));
			Add<ChangeTargetColor>(flash, c => { c._objectTarget = Add<PlayerTarget>(flash); c._flashColor = Red; c._animationTime = 1f; });
		});
		Assert.Equal(Red, hero.color);
		Run(0.5f);
		Near(0.75f, faded.color.a);
		Near(V(0.5f, 0.5f, 0.5f), Rgb(plain.color));
		Near(V(0.5f, 0.5f, 0.5f), Rgb(tk.color));
		Near(V(1f, 0.5f, 0.5f), Rgb(hero.color));
		Run(0.55f);
		Assert.True(faded.color.a == 0.5f && !fader.enabled);
		Assert.Equal(new[] { Color.black, Color.black, Color.white }, new[] { plain.color, tk.color, hero.color });
	}

	// Job 7
	[Fact]
	public void MotionEffectsSwingScaleAndRandomize()
	{
		GameObject swing = null, pulse = null, stretch = null, flip = null;
		tk2dSprite art = null;
		Engine.Build(() =>
		{
			Add<BackAndForthRotation>(swing = Make("Swing"), r => { r._randomRotationSpeed = r._randomRotationAngle = 0f; r._useSmoothstep = r._startAtRandomRotation = false; });
			Add<BackAndForthScale>(pulse = Make("Pulse"), s => { s._randomScaleSpeed = 0f; s._useSmoothstep = s._startAtRandomScale = false; s._maxScale = V(3f, 3f, 3f); });
			Add<RandomLinearScaleWithVariance>(stretch = Make("Stretch"), r => { r._minScale = 1f; r._maxScale = 3f; r._varianceX = 0.1f; });
			art = Sprite(Make("Art", (flip = Make("Flip")).transform));
			Add<RandomSpriteFlipAndScale>(flip, r => { r._keepAspectRatio = true; r._minScale = V(1f, 5f); r._maxScale = V(2f, 9f); });
		});
		// Speed 0.5 from the middle: one end after 1 s, the other after 2 more.
		Step(61);
		Assert.True(Quaternion.Angle(Quaternion.Euler(0f, 0f, 10f), swing.transform.rotation) < 0.1f);
		Near(V(3f, 3f, 3f), pulse.transform.localScale);
		Run(2f);
		Assert.True(Quaternion.Angle(Quaternion.Euler(0f, 0f, -10f), swing.transform.rotation) < 0.1f);
		Near(Vector3.one, pulse.transform.localScale);
		Vector3 s1 = stretch.transform.localScale;
		Assert.True(s1.y >= 1f && s1.y <= 3f && Mathf.Abs(s1.x / s1.y - 1f) <= 0.1f);
		var flips = new HashSet<bool>();
		for (int i = 0; i < 20; i++)
		{
			flip.SetActive(false);
			flip.SetActive(true);
			flips.Add(art.FlipX);
			Vector3 s = flip.transform.localScale;
			Assert.True(s.x == s.y && s.x >= 1f && s.x <= 2f && s.z == 1f);
		}
		Assert.Equal(2, flips.Count);
	}

	// Job 8
	[Fact]
	public void SortingLayersFollowDirectionAndEnable()
	{
		BehaviourManager manager = null;
		GameObject art = null, swapper = null;
		tk2dSprite glow = null;
		Engine.Build(() =>
		{
			// Only the manager's direction is read, so its object stays inactive.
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
		Near(0.1f, art.transform.localPosition.z, 0.0001f);
		manager.lastActiveDirection = V(0.3f, -1f);
		Step(2);
		Assert.Equal("Front", art.GetComponent<Renderer>().sortingLayerName);
		Near(-0.1f, art.transform.localPosition.z, 0.0001f);
		swapper.SetActive(true);
		Assert.Equal("Overlay", glow.CachedRenderer.sortingLayerName);
		swapper.SetActive(false);
		Assert.Equal("Default", glow.CachedRenderer.sortingLayerName);
	}

	// Job 9
	[Fact]
	public void MeshIsBuiltFromThePolygonColliderWhichIsThenOffAndAnyPolygonTriangulates()
	{
		Vector2[] shape = { V(0f, 0f), V(2f, 0f), V(2f, 1f), V(1f, 1f), V(1f, 2f), V(0f, 2f) };
		GameObject floor = At("Floor", 5f, 5f);
		PolygonCollider2D collider = Add<PolygonCollider2D>(floor, c => { c.points = shape; c.offset = V(1f, 0f); });
		floor.AddComponent<CreateMeshFromPolygonCollider>().CreateMesh();
		Mesh mesh = floor.GetComponent<MeshFilter>().sharedMesh;
		Vector2[] vertices = mesh.vertices.Select(v => (Vector2)v).ToArray();
		Assert.Equal(shape.Select(p => p + Vector2.right), vertices);
		float[] windings = Windings(vertices, mesh.triangles);
		Assert.True(windings.Length == 4 && windings.All(w => w < 0f));
		Near(-6f, windings.Sum(), 0.001f);
		Assert.Equal(new[] { Vector2.zero, new Vector2(1f, 0.5f), Vector2.up }, new[] { mesh.uv[0], mesh.uv[2], mesh.uv[5] });
		Assert.False(collider.enabled);
		// The triangulator on its own: either winding, a reflex notch, a point on an edge.
		Vector2[] comb = { V(0f, 0f), V(3f, 0f), V(3f, 2f), V(2f, 1f), V(1.5f, 2f), V(1f, 1f), V(0f, 2f) };
		Vector2[] edgePoint = { V(0f, 0f), V(1f, 0f), V(2f, 0f), V(2f, 2f), V(0f, 2f) };
		foreach (Vector2[] p in new[] { comb, comb.Reverse().ToArray(), edgePoint })
		{
			float[] cut = Windings(p, new Triangulator(p).Triangulate());
			Assert.True(cut.Length == p.Length - 2 && cut.All(w => w <= 0f));
			float area = Enumerable.Range(0, p.Length).Sum(i => p[i].x * p[(i + 1) % p.Length].y - p[(i + 1) % p.Length].x * p[i].y);
			Near(-Mathf.Abs(area), cut.Sum(), 0.001f);
		}
		Assert.Empty(new Triangulator(new Vector2[2]).Triangulate());
	}

	// Job 10
	[Fact]
	public void Tk2dColourEffectsAndColourManagers()
	{
		tk2dSprite glow = null, adapted = null, tinted = null, swap = null, ignore = null, scaled = null, copy = null;
		GameObject walker = null, scaler = null;
		Tk2dColorManager manager = null;
		Engine.Build(() =>
		{
			glow = Add<tk2dSprite>(Make("Glow"), s => s.color = new Color(0.2f, 0.4f, 0.6f, 1f));
			Add<Tk2dAlphaGlow>(Make("Glower"), g => g._animatedSprites = new[] { glow });
			Add<Tk2dAnimationAdapter>((adapted = Sprite(Make("Adapted"))).gameObject, a => a.color = Red);
			GameObject zone = Make("Zone");
			Add<BoxCollider2D>(zone, b => b.isTrigger = true);
			Add<Tk2dChangeBaseColorOnTriggerEnter>(zone, c => c._newBaseColor = Color.black);
			walker = At("Walker", 5f, 0f);
			walker.AddComponent<Rigidbody2D>();
			walker.AddComponent<BoxCollider2D>();
			manager = (tinted = Sprite(Make("Art", walker.transform))).gameObject.AddComponent<Tk2dColorManager>();
			swap = Add<tk2dSprite>(Make("Swap", null, typeof(Tk2dColorSwapColorManager)), s => s.color = new Color(0.3f, 0.6f, 0.9f, 1f));
			ignore = Add<tk2dSprite>(Make("Ignore", null, typeof(Tk2dIgnoreColorManager)), s => s.color = Red);
			Add<Tk2dChangeSpriteScale>(scaler = Off(Make("Scaler")), c => { c._sprite = scaled = Sprite(Make("Scaled")); c._scale = V(0f, 1f, 1f); });
			tk2dSprite source = Sprite(Make("Source"));
			source.FlipX = true;
			Add<Tk2dCopySpriteFlip>(Make("Copier"), c => { c._sourceSprite = source; c._targetSprite = copy = Sprite(Make("Copy")); });
		});
		Assert.True(copy.FlipX && !copy.FlipY);
		Step();
		Assert.Equal(new[] { new Color(0.2f, 0.4f, 0.6f, 0.5f), Red }, new[] { glow.color, adapted.color });
		Run(0.5f);
		Near(0.75f, glow.color.a, 0.001f);
		adapted.color = Color.black;
		Step();
		Assert.Equal(Red, adapted.color);
		// Managers start off; a base colour change turns them on and they ease the colour to it.
		Assert.False(manager.enabled);
		walker.transform.position = Vector3.zero;
		Step();
		Assert.True(tinted.baseColor == Color.black && manager.enabled);
		Run(0.55f);
		Near(Vector3.zero, Rgb(tinted.color), 0.001f);
		walker.transform.position = V(5f, 0f);
		Step();
		Assert.Equal(Color.white, tinted.baseColor);
		Assert.Equal(swap.color, swap.meshColor);
		swap.AddBaseColor(Color.white);
		ignore.AddBaseColor(Color.white);
		Near(V(1f, 1f, 1f), Rgb(swap.meshColor), 0.0001f);
		Near(0.6f, swap.meshColor.a, 0.0001f);
		Assert.True(ignore.color == Red && ignore.meshColor == Color.white);
		scaler.SetActive(true);
		Assert.True(scaled.scale == V(0f, 1f, 1f) && scaled.CachedRenderer.enabled);
		Step();
		Assert.False(scaled.CachedRenderer.enabled);
	}

	[Fact]
	public void Tk2dClippingCrossfadeAndSyncFollowTheirSprites()
	{
		tk2dClippedSprite clipped = null;
		tk2dSprite first = null, second = null, leader = null, follower = null;
		tk2dSpriteCollectionData hero = null, shadow = null;
		Engine.Build(() =>
		{
			GameObject clipper = Make("Clipper");
			BoxCollider2D box = Add<BoxCollider2D>(clipper, b => b.size = V(2f, 4f));
			Add<Tk2dClipSprites>(clipper, c => c._cutoffBoundsCollider = box);
			clipped = Add<tk2dClippedSprite>(At("Clipped", 0.5f, 0f, clipper.transform));
			clipped.transform.localScale = V(2f, 2f, 1f);
			hero = Frames("Hero", "idle", "run", "jump");
			shadow = Frames("HeroShadow", "jump", "idle", "run");
			(first = Sprite(Make("First"))).SetSprite(hero, 0);
			Add<Tk2dCrossfadeAnimation>(Make("Crossfade"), c => { c._firstSprite = first; c._secondSprite = second = Sprite(Make("Second")); c._fadeTime = 0.5f; });
			(leader = Sprite(Make("Leader"))).SetSprite(hero, 1);
			Add<SyncTk2dSprite>((follower = Sprite(Make("Follower"))).gameObject, s => { s._leaderSprite = leader; s._possibleData.Add(shadow); });
		});
		Step();
		Near(V(0.75f, 1f), clipped.clipTopRight, 0.0001f);
		Near(Vector3.zero, clipped.clipBottomLeft, 0.0001f);
		clipped.transform.position = V(-0.5f, 0f);
		Step();
		Near(V(1f, 1f), clipped.clipTopRight, 0.0001f);
		Near(V(0.25f, 0f), clipped.clipBottomLeft, 0.0001f);
		// The same frame name in the matching collection, and the flip copied.
		Assert.True(follower.Collection == shadow && follower.spriteId == 2);
		leader.SetSprite(hero, 2);
		leader.FlipX = true;
		Step();
		Assert.True(follower.spriteId == 0 && follower.FlipX);
		leader.GetComponent<MeshRenderer>().enabled = false;
		Step();
		Assert.False(follower.GetComponent<MeshRenderer>().enabled);
		var shown = new HashSet<int>();
		for (int i = 0; i < 120; i++)
		{
			Step();
			Near(1f, first.color.a + second.color.a, 0.001f);
			Assert.Equal((first.spriteId + 1) % 3, second.spriteId);
			shown.Add(first.spriteId);
		}
		Assert.Equal(3, shown.Count);
	}

	[Fact]
	public void Tk2dAnimationsPlayOnEnableQueueAndDestroyWhenDone()
	{
		tk2dSpriteAnimator boom = null, looper = null, queue = null;
		Engine.Build(() =>
		{
			tk2dSpriteAnimation library = Add<tk2dSpriteAnimation>(Make("Library"), l => l.clips = new[] { new Clip("a", 10f, Clip.WrapMode.Once, 3), new Clip("b", 10f, Clip.WrapMode.Once, 2), new Clip("loop", 10f, Clip.WrapMode.Loop, 4) });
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
		Assert.True(boom != null && looper.CurrentFrame == 2);
		looper.gameObject.SetActive(false);
		looper.gameObject.SetActive(true);
		Assert.Equal(0, looper.CurrentFrame);
		Run(0.1f);
		Assert.True(boom == null && queue.IsPlaying("b"));
		Run(0.25f);
		Assert.True(!queue.Playing && queue.CurrentClip.name == "b");
	}
}

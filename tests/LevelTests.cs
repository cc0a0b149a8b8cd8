/*
 * Builds the game's persistent loader, player and level scenes in code, then steps the engine
 * frame by frame to check clean loads, in-place level changes, start points, music, flags and the
 * save file. Each test calls LevelScene.Boot first. Boot clears the shared built list and creates
 * the loader and player; Level then registers scene builders that append every root they make to
 * built, which tests read through Get and Exit. Until and Run advance frames, Starter wakes
 * components only after their fields are set, and Walk drives the player's body across an exit.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using SmartLocalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The game's persistent objects and its level scenes, built in code as the scene files hold them.
/// </summary>
public static class LevelScene
{
	/// <summary>
	/// Seconds each white fade lasts; FadeOf sets it on both fade objects.
	/// </summary>
	public const float Fade = 0.1f;

	/// <summary>Every level root built since Boot, in order.</summary>
	public static List<LevelSettings> built = new List<LevelSettings>();

	/// <summary>
	/// The persistent loader with its white screen and fades (and a camera and the pause screen under it),
	/// the persistent player and "EmptyScene".
	/// </summary>
	public static LevelLoader Boot()
	{
		// Clearing here stops counts on built, such as Assert.Single, from seeing levels made by
		// an earlier test.
		built.Clear();
		SceneManager.Register("EmptyScene", () => { });
		LevelLoader loader = null;
		// loader is assigned inside the action and returned after Build, so the caller gets the
		// component made there.
		Engine.Build(() =>
		{
			GameObject root = new GameObject("Loader");
			loader = root.AddComponent<LevelLoader>();
			loader._whiteScreen = Child(root, "White", typeof(Image));
			// The white screen starts hidden; tests treat its activeSelf as the sign that a fade
			// or clean load is under way.
			loader._whiteScreen.SetActive(false);
			// Both fades drive the one white image, in from alpha 0 to 1 and out from 1 to 0; the
			// clean-load test checks alpha 1 once the old scene is gone and 0 once the screen
			// hides.
			loader._whiteTransitionIn = FadeOf(root, loader._whiteScreen, FadeEverything.FadeType.FADE_IN_ZERO_TO_ONE);
			loader._whiteTransitionOut = FadeOf(root, loader._whiteScreen, FadeEverything.FadeType.FADE_OUT_ONE_TO_ZERO);
			Child(root, "Camera", typeof(Camera), typeof(CameraController));
			Child(root, "Events", typeof(EventSystem));
			Child(Child(root, "PauseScreen", typeof(PauseScreen)), "Sounds", typeof(AudioManager)).SetActive(false);
			// The 0.5 by 0.5 box and the rigidbody let the player touch exit triggers; Walk moves
			// it by setting the body's velocity.
			GameObject player = new GameObject("Player", typeof(Rigidbody2D), typeof(BoxCollider2D)) { tag = "Player" };
			player.GetComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
			// Kept across level loads; its Pawn and BehaviourManager children hold the health and
			// lastActiveDirection that tests read.
			Object.DontDestroyOnLoad(player);
			Child(player, "Pawn", typeof(Pawn));
			Child(player, "Behaviours", typeof(BehaviourManager));
		});
		return loader;
	}

	/// <summary>
	/// Registers a level: a root tagged "Level" with its settings, level objects, a start point at the
	/// origin and its exits. An exit at x is a trigger whose up side (the way out) faces away from the
	/// middle, with its arrival point 2 units inside; setup runs last.
	/// </summary>
	public static void Level(string name, Action<LevelSettings> setup, params (string to, float x, bool clean)[] exits)
	{
		// The builder runs on every load of the scene, so each load makes a new root and appends
		// it to built.
		SceneManager.Register(name, () =>
		{
			GameObject root = new GameObject(name) { tag = "Level" };
			LevelSettings level = root.AddComponent<LevelSettings>();
			level._levelName = name;
			level._levelObjects = Child(root, "Objects");
			level._startPoint = Child(root, "Start");
			// Example: exit ("B", 3, false) makes "ToB" at x=3, rotated -90 so its local up points
			// to +x. Its Arrive child at local (0,-2,0) lands at x=1. For x=-3 the rotation is
			// +90, up is -x and the arrival point is x=-1.
			foreach (var e in exits)
			{
				GameObject exit = Child(root, "To" + e.to, typeof(BoxCollider2D));
				exit.transform.localPosition = new Vector3(e.x, 0, 0);
				// An exit at exactly x=0 gets +90, so its up side faces -x.
				exit.transform.localRotation = Quaternion.Euler(0, 0, e.x > 0 ? -90 : 90);
				BoxCollider2D box = exit.GetComponent<BoxCollider2D>();
				// After the rotation the 4 by 1 box spans 1 unit in x and 4 in y.
				box.size = new Vector2(4, 1);
				box.isTrigger = true;
				GameObject arrive = Child(exit, "Arrive");
				arrive.transform.localPosition = new Vector3(0, -2, 0);
				// clean chooses whether crossing this exit clean-loads its target; the arrival
				// point is where a player coming back through the matching exit is placed.
				level._transitionDefines.Add(new LevelSettings.LevelTransitionDefine { levelName = e.to, transitionObject = exit, cleanLevelLoad = e.clean, transitionStartPoint = arrive.transform });
			}
			// Runs after the start point and exits exist, so setup can move or replace them, as
			// the start-point tests do.
			setup?.Invoke(level);
			built.Add(level);
		});
	}

	/// <summary>The last built level of that name.</summary>
	public static LevelSettings Get(string name) => built.Last(l => l._levelName == name);

	/// <summary>
	/// Transform.Find returns null when no child has that name, so an unknown target throws here.
	/// </summary>
	public static Collider2D Exit(LevelSettings level, string to) => level.transform.Find("To" + to).GetComponent<Collider2D>();

	/// <summary>
	/// SetParent with worldPositionStays false leaves the child at identity position and rotation
	/// relative to its parent.
	/// </summary>
	public static GameObject Child(GameObject parent, string name, params Type[] components)
	{
		GameObject go = new GameObject(name, components);
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	/// <summary>
	/// Named after the fade type, so the two fades get distinct names. Each starts inactive and
	/// targets only the white screen.
	/// </summary>
	static FadeEverything FadeOf(GameObject root, GameObject white, FadeEverything.FadeType type)
	{
		GameObject go = Child(root, type.ToString());
		go.SetActive(false);
		FadeEverything fade = go.AddComponent<FadeEverything>();
		fade._targets.Add(white);
		fade._fadeTime = Fade;
		fade._fadeType = type;
		return fade;
	}
}

/// <summary>
/// Level loading, seamless level changes and the save file.
/// </summary>
public class LevelTests : GameTest
{
	/// <summary>
	/// Read through the singleton on every use, so once a SaveManager is destroyed it refers to the
	/// new one.
	/// </summary>
	static SaveGame Save => SaveManager.GetInstance().currentSaveGame;
	static GameObject Player => JotunUtil.PlayerObject;
	/// <summary>
	/// The file tests delete and later check, to see whether a level change wrote the save.
	/// </summary>
	static string SavePath => Application.persistentDataPath + "/savegame.sav";

	/// <summary>
	/// Null while no level is current, for example during a clean load.
	/// </summary>
	static string Current(LevelLoader loader) => loader.CurrentLevel != null ? loader.CurrentLevel._levelName : null;

	/// <summary>Steps frames until done, failing after max seconds.</summary>
	static void Until(Func<bool> done, float max = 1f)
	{
		// done is checked before each step, so nothing steps if it already holds. Each step counts
		// 1/60 s, so the default one-second limit fails after about 60 steps.
		for (float t = 0; !done(); t += 1f / 60f)
		{
			Assert.True(t < max, "timed out");
			Engine.Step();
		}
	}

	/// <summary>A new root object with the component, whose fields are set before it wakes.</summary>
	static T Starter<T>(Action<T> set = null) where T : Component
	{
		// The object is inactive while the component is added and set, so its wake-up code sees
		// the fields that set assigned.
		GameObject go = new GameObject(typeof(T).Name);
		go.SetActive(false);
		T c = go.AddComponent<T>();
		set?.Invoke(c);
		go.SetActive(true);
		return c;
	}

	/// <summary>
	/// The tolerance absorbs float error from rotated vectors.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 1e-4f, "at " + actual);

	/// <summary>
	/// Sets a private instance field by name. GetField returns null for an unknown name, which
	/// makes SetValue throw.
	/// </summary>
	static void SetField(object o, string field, object value) => o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(o, value);

	/// <summary>Moves the player until the level changes or a clean load starts, then waits for the level.</summary>
	static void Walk(LevelLoader loader, float vx, string to)
	{
		// The first wait ends when the level changes in place or the white screen shows a clean
		// load starting. Zeroing the velocity then keeps the player from running on through the
		// new level.
		Rigidbody2D body = Player.GetComponent<Rigidbody2D>();
		body.velocity = new Vector2(vx, 0);
		Until(() => Current(loader) == to || loader._whiteScreen.activeSelf);
		body.velocity = Vector2.zero;
		Until(() => Current(loader) == to);
	}

	[Fact]
	public void CleanLoadFadesInLoadsEmptySceneThenTheLevelAndPlacesThePlayer()
	{
		LevelLoader loader = LevelScene.Boot();
		// Start is at (2,1,3), turned 90 degrees about z. The test expects the player at (2,1,0)
		// with z dropped, facing (-1,0,0), which is up (0,1) rotated by 90.
		LevelScene.Level("Hub", l => { l._startPoint.transform.localPosition = new Vector3(2, 1, 3); l._startPoint.transform.localRotation = Quaternion.Euler(0, 0, 90); });
		// A loose root that stands for the previous scene; its destruction shows the old scene was
		// unloaded.
		GameObject old = new GameObject("OldScene");
		Image white = loader._whiteScreen.GetComponent<Image>();
		// Activating the action starts the clean load in the same frame: screen white, input off,
		// no event system.
		Starter<ChangeLevelMenuAction>(a => a._levelName = "Hub").Activate();
		Assert.True(white.gameObject.activeSelf);
		Assert.False(JotunUtil.Input.GetEnabled());
		Assert.Null(EventSystem.current);

		Until(() => old == null);
		Assert.Equal(1f, white.color.a);
		Assert.Null(loader.CurrentLevel);
		Assert.False(JotunUtil.Input.GetEnabled());

		Until(() => loader.CurrentLevel != null);
		Assert.Equal("Hub", Current(loader));
		Assert.True(loader.IsLevelLoaded("Hub"));
		Assert.Equal(new Vector3(2, 1, 0), Player.transform.position);
		Near(new Vector3(-1, 0, 0), Player.GetComponentInChildren<BehaviourManager>().lastActiveDirection);
		Assert.True(JotunUtil.Input.GetEnabled());
		Assert.NotNull(EventSystem.current);
		Assert.True(loader._whiteTransitionOut.gameObject.activeSelf);

		Until(() => !white.gameObject.activeSelf);
		Assert.Equal(0f, white.color.a);
	}

	[Fact]
	public void EachStarterCleanLoadsItsLevel()
	{
		LevelLoader loader = LevelScene.Boot();
		foreach (string name in new[] { "A", "B", "C", "D" }) LevelScene.Level(name, null);

		// LoadLevel keeps input off while it is active, then loads after its delay.
		Starter<LoadLevel>(l => { l._levelToLoad = "A"; l._loadDelay = 0.2f; });
		// Input is already off on the first frame, before the delay runs out.
		Assert.False(JotunUtil.Input.GetEnabled());
		// 0.15 s is short of the 0.2 s delay, so no load has begun yet.
		Run(0.15f);
		Assert.False(loader._whiteScreen.activeSelf);
		Until(() => Current(loader) == "A");
		Assert.True(JotunUtil.Input.GetEnabled());

		// LoadOnPlayerInput schedules one load on the first press only.
		LoadOnPlayerInput onInput = Starter<LoadOnPlayerInput>(l => { l._levelToLoad = "B"; l._loadDelay = 0.05f; });
		// Time alone schedules nothing; only a press does.
		Run(0.1f);
		Assert.False(onInput.IsInvoking());
		// The key is held for exactly one step, which counts as one press.
		Input.SetKey(KeyCode.J, true);
		Engine.Step();
		Input.SetKey(KeyCode.J, false);
		Assert.True(onInput.IsInvoking());
		// 0.1 s passes the 0.05 s delay, so the scheduled call is no longer pending; the second
		// press must not schedule another.
		Run(0.1f);
		Input.SetKey(KeyCode.J, true);
		Engine.Step();
		Input.SetKey(KeyCode.J, false);
		Assert.False(onInput.IsInvoking());
		Until(() => Current(loader) == "B");

		LoadingSequence sequence = Starter<LoadingSequence>(s => { s._nextLevel = "C"; s._loadDelay = 0.05f; });
		Until(() => Current(loader) == "C");

		// These fields are private, hence SetField. The load waits for the end flag, so 0.2 s
		// without it leaves the white screen off.
		Starter<SceneTransitionOnVideoEnd>(s => { SetField(s, "_levelLoad", "D"); SetField(s, "_endFlag", JotunFlag.INTRO_VIDEO_DONE); });
		Run(0.2f);
		Assert.False(loader._whiteScreen.activeSelf);
		Save.AddFlag(JotunFlag.INTRO_VIDEO_DONE, false);
		Until(() => Current(loader) == "D");
	}

	[Fact]
	public void RestartAfterDeathReloadsTheLevelAndRefillsHealthAndCharges()
	{
		LevelLoader loader = LevelScene.Boot();
		LevelScene.Level("Arena", null);
		// Two healing charges in the save; the power is expected to show 2 once the level loads.
		Save.AddGodPowerCharge(GodPowerType.HEALING);
		Save.AddGodPowerCharge(GodPowerType.HEALING);
		GodPowersManager powers = LevelScene.Child(Player, "Powers").AddComponent<GodPowersManager>();
		BaseGodPower heal = LevelScene.Child(powers.gameObject, "Heal").AddComponent<BaseGodPower>();
		heal._type = GodPowerType.HEALING;
		loader.CleanLoadLevel("Arena");
		Until(() => Current(loader) == "Arena" && !loader._whiteScreen.activeSelf);
		LevelSettings arena = loader.CurrentLevel;
		Assert.Equal(2, heal.numberOfCharges);
		powers.UsePower();
		JotunUtil.PlayerPawn.health = 0;
		Assert.Equal(1, heal.numberOfCharges);

		// No _nextLevel is set; after 0.15 s with a 0.1 s delay the screen is partly white.
		Starter<LoadingSequence>(s => s._loadDelay = 0.1f);
		Run(0.15f);
		Image white = loader._whiteScreen.GetComponent<Image>();
		float alpha = white.color.a;
		Assert.True(alpha > 0f);
		// Restarting while that fade runs must not reset the fade, so alpha is unchanged.
		loader.RestartLevel();
		Assert.Equal(alpha, white.color.a);

		// A new root is awaited; the old one then compares equal to null because Unity destroyed
		// it.
		Until(() => loader.CurrentLevel != null && loader.CurrentLevel != arena);
		Assert.True(arena == null);
		Assert.Equal("Arena", Current(loader));
		// Exactly two roots were built: the first Arena and the reload.
		Assert.Single(LevelScene.built.Skip(1));
		// Health is back to 100 and the charges are back to 2 from the save.
		Assert.Equal(100f, JotunUtil.PlayerPawn.health);
		Assert.Equal(2, heal.numberOfCharges);
	}

	[Fact]
	public void LeavingATransitionOnItsUpSideChangesLevelInPlace()
	{
		LevelLoader loader = LevelScene.Boot();
		LevelScene.Level("A", null, ("B", 3f, false), ("D", -3f, false));
		LevelScene.Level("B", null, ("A", -3f, false));
		LevelScene.Level("D", null, ("A", 3f, false));
		loader.CleanLoadLevel("A");
		Until(() => Current(loader) == "A");
		LevelSettings a = loader.CurrentLevel;
		// Right after A loads, its exit to B is not a trigger; it becomes one once the neighbours
		// have loaded.
		Assert.False(LevelScene.Exit(a, "B").isTrigger);
		Until(() => loader.IsLevelLoaded("B") && loader.IsLevelLoaded("D") && !loader._whiteScreen.activeSelf);
		LevelSettings b = LevelScene.Get("B"), d = LevelScene.Get("D");
		// Neighbours line up exit to exit: A's exit at 3 meets B's way back at -3, so B sits at 3
		// - (-3) = 6; D likewise sits at -3 - 3 = -6.
		Assert.Equal(new Vector3(6, 0, 0), b.transform.position);
		Assert.Equal(new Vector3(-6, 0, 0), d.transform.position);
		Assert.True(LevelScene.Exit(a, "B").isTrigger);
		Assert.True(a._levelObjects.activeSelf);
		// Only the current level's objects are active; loaded neighbours keep theirs off.
		Assert.False(b._levelObjects.activeSelf);

		// Leaving back out on the down side changes nothing (B's way back, on the same spot, is off).
		LevelScene.Exit(b, "A").enabled = false;
		// Stepping onto the exit and then back to the middle leaves by its down side, which must
		// not change the level.
		Player.transform.position = new Vector3(3, 0, 0);
		Run(0.05f);
		Player.transform.position = Vector3.zero;
		Run(0.05f);
		Assert.Equal("A", Current(loader));
		LevelScene.Exit(b, "A").enabled = true;

		// The hint should be on now and off after a level change; the hud is expected to come back
		// one step after the change.
		GameObject hint = Starter<DisableOnLoading>().gameObject;
		GameObject hud = new GameObject("Hud");
		Starter<EnableOnLevelLoad>(e => SetField(e, "_root", hud));
		Run(0.05f);
		// A temporary flag that a real change should clear. Deleting the file lets the test see
		// that the change saved.
		Save.AddFlag(JotunFlag.TEMP_BOSS_FIGHT, true);
		File.Delete(SavePath);
		Assert.True(hint.activeSelf);

		Walk(loader, 10f, "B");
		Assert.False(hud.activeSelf);
		Engine.Step();
		Assert.True(hud.activeSelf);
		Assert.False(hint.activeSelf);
		Assert.False(loader._whiteScreen.activeSelf);
		Assert.True(b._levelObjects.activeSelf);
		Assert.False(a._levelObjects.activeSelf);
		Assert.True(a.gameObject.activeSelf);
		// D neighbours A but not B, so it is unloaded; A stays loaded as B's neighbour, and its
		// exit to D is no longer a trigger.
		Assert.True(d == null);
		Assert.False(loader.IsLevelLoaded("D"));
		Assert.False(LevelScene.Exit(a, "D").isTrigger);
		Assert.False(Save.HasFlag(JotunFlag.TEMP_BOSS_FIGHT));
		Assert.True(File.Exists(SavePath));
	}

	[Fact]
	public void ANeighbourStillLoadingIsLoadedOnceAndDroppedWhenItsLevelIsLeft()
	{
		LevelLoader loader = LevelScene.Boot();
		LevelScene.Level("A", null, ("B", 3f, false));
		LevelScene.Level("B", null, ("A", -3f, false), ("C", 3f, false));
		LevelScene.Level("C", null, ("B", -3f, false));
		loader.CleanLoadLevel("A");
		Until(() => loader.IsLevelLoaded("B") && !loader._whiteScreen.activeSelf);
		// Several changes within one frame, ending on B.
		foreach (string level in new[] { "B", "A", "B" }) loader.ChangeLevel(level);
		Engine.Step();
		// C, B's neighbour, is built only once even though B was entered twice.
		Assert.Single(LevelScene.built, l => l._levelName == "C");
		// Ending on A leaves C without a neighbour, so it is dropped.
		foreach (string level in new[] { "A", "B", "A" }) loader.ChangeLevel(level);
		Engine.Step();
		Assert.False(loader.IsLevelLoaded("C"));
	}

	[Fact]
	public void ALevelsMusicPlaysAgainWhenThePlayerWalksBackIntoIt()
	{
		LevelLoader loader = LevelScene.Boot();
		// The music manager is kept across loads like the player.
		Object.DontDestroyOnLoad(new GameObject("Music", typeof(MusicManager)));
		// Puts a managed music source under each level's objects.
		void Theme(LevelSettings l) => LevelScene.Child(l._levelObjects, "Theme", typeof(AudioSource), typeof(ManagedMusic));
		LevelScene.Level("A", Theme, ("B", 3f, false));
		LevelScene.Level("B", Theme, ("A", -3f, false));
		loader.CleanLoadLevel("A");
		Until(() => loader.IsLevelLoaded("B") && !loader._whiteScreen.activeSelf);
		Walk(loader, 10f, "B");
		Walk(loader, -10f, "A");
		// Back in A, A's theme plays again and B's is stopped.
		Assert.True(loader.CurrentLevel._levelObjects.GetComponentsInChildren<AudioSource>(true)[0].isPlaying);
		Assert.False(LevelScene.Get("B")._levelObjects.GetComponentsInChildren<AudioSource>(true)[0].isPlaying);
	}

	/// <summary>A start point moved by the flags, with its flagged places under the parent.</summary>
	static VariableStartPoint FlagStart(Transform parent, params (JotunFlag flag, float x)[] places)
	{
		// The start point stays inactive while its flagged places are added, so it wakes with the
		// full list. The places are siblings of Start under parent, or roots when parent is null.
		GameObject go = new GameObject("Start");
		go.transform.SetParent(parent, false);
		go.SetActive(false);
		VariableStartPoint start = go.AddComponent<VariableStartPoint>();
		foreach (var p in places)
		{
			Transform t = new GameObject("Flagged").transform;
			t.SetParent(parent, false);
			t.localPosition = new Vector3(p.x, 0, 0);
			start._flagStartPoints.Add(new VariableStartPoint.FlagStartPoint { flag = p.flag, newTransform = t });
		}
		go.SetActive(true);
		return start;
	}

	[Fact]
	public void VariableStartPointTakesTheFirstSetFlag()
	{
		LevelLoader loader = LevelScene.Boot();
		// Replaces the default start point with one moved by flags.
		LevelScene.Level("Hub", l => l._startPoint = FlagStart(l.transform, (JotunFlag.INTRO_DONE, 4), (JotunFlag.ODIN_SEEN, 7)).gameObject);
		// Only ODIN_SEEN is set, so the player starts at x=7.
		Save.AddFlag(JotunFlag.ODIN_SEEN, false);
		loader.CleanLoadLevel("Hub");
		Until(() => Current(loader) == "Hub");
		Assert.Equal(new Vector3(7, 0, 0), Player.transform.position);

		// With both flags set, the first in the list wins and gives x=4.
		Save.AddFlag(JotunFlag.INTRO_DONE, false);
		Assert.Equal(4f, FlagStart(null, (JotunFlag.INTRO_DONE, 4), (JotunFlag.ODIN_SEEN, 7)).transform.position.x);
		// When no listed flag is set, the start point stays at the origin.
		Assert.Equal(Vector3.zero, FlagStart(null, (JotunFlag.COMPLETED_GAME, 4)).transform.position);
	}

	[Fact]
	public void LoadGameAndPreviewMenusPickTheLevelFromTheSave()
	{
		LevelLoader loader = LevelScene.Boot();
		foreach (string name in new[] { "Intro_VideoTransition", "Nature_Draugr", "Hub", "Forge" }) LevelScene.Level(name, null);
		// Each load passes through no current level (a clean load) before reaching the target.
		void Load(string to)
		{
			Starter<LoadGameMenuAction>().Activate();
			Until(() => Current(loader) == null);
			Until(() => Current(loader) == to);
		}
		// A new save picks the intro video level. INTRO_DONE, added as temporary, gives
		// Nature_Draugr; after temporaries are cleared, INTRO_VIDEO_DONE still gives
		// Nature_Draugr; NATURE_DRAUGR_RUNE gives Hub.
		Load("Intro_VideoTransition");
		Save.AddFlag(JotunFlag.INTRO_DONE, true);
		Load("Nature_Draugr");
		Save.ClearTemporaryFlags();
		Save.AddFlag(JotunFlag.INTRO_VIDEO_DONE, false);
		Load("Nature_Draugr");
		Save.AddFlag(JotunFlag.NATURE_DRAUGR_RUNE, false);
		Load("Hub");

		// The preview's list replaces the saved charges: 2 healing, 1 lance, and the shield charge
		// is gone. Its health sets both saved health and max health, and INTRO_DONE is expected to
		// be set.
		Save.AddGodPowerCharge(GodPowerType.SHIELD);
		Starter<ChangeLevelPreviewMenuAction>(p =>
		{
			p._levelName = "Forge";
			p._playerHealth = 50f;
			p._godPowers.AddRange(new[] { GodPowerType.HEALING, GodPowerType.HEALING, GodPowerType.LANCE });
		}).Activate();
		Until(() => Current(loader) == "Forge");
		Assert.Equal(50f, Save.characterHealth);
		Assert.Equal(50f, JotunUtil.PlayerPawn.maxHealth);
		Assert.True(Save.HasFlag(JotunFlag.INTRO_DONE));
		Assert.Equal(2, Save.GetGodPowerCharges(GodPowerType.HEALING));
		Assert.Equal(1, Save.GetGodPowerCharges(GodPowerType.LANCE));
		Assert.Equal(0, Save.GetGodPowerCharges(GodPowerType.SHIELD));
	}

	[Fact]
	public void SaveFileIsReadBackByANewSaveManager()
	{
		SaveManager first = SaveManager.GetInstance();
		// A new save has no flags or charges, and its timing and damage stats start below zero.
		Assert.True(first.isSaveGameReady);
		SaveGame save = first.currentSaveGame;
		Assert.False(save.HasFlag(JotunFlag.INTRO_DONE));
		Assert.Equal(0, save.GetGodPowerCharges(GodPowerType.LANCE));
		Assert.True(save.timeOdin < 0 && save.damageTakenNature < 0 && save.powerFire < 0);

		save.AddFlag(JotunFlag.INTRO_DONE, false);
		save.AddGodPowerCharge(GodPowerType.LANCE);
		save.AddGodPowerCharge(GodPowerType.LANCE);
		save.characterHealth = 150f;
		save.timeOdin = 42f;
		first.saveOptions.subtitleLanguage = SubtitleLanguage.FRENCH;
		first.saveOptions.vsyncEnabled = false;
		// French and vsync are saved with true. The volume change saved with false is expected not
		// to be read back by the next manager.
		first.SaveGameFile(true);
		first.saveOptions.masterVolume = 0.1f;
		first.SaveGameFile(false);
		// Destroyed at once, so GetInstance makes a new manager that reads the file.
		Object.DestroyImmediate(first.gameObject);

		SaveManager second = SaveManager.GetInstance();
		Assert.NotSame(first, second);
		save = second.currentSaveGame;
		Assert.True(save.HasFlag(JotunFlag.INTRO_DONE));
		Assert.Equal(2, save.GetGodPowerCharges(GodPowerType.LANCE));
		Assert.Equal(150f, save.characterHealth);
		Assert.Equal(42f, save.timeOdin);
		Assert.Equal(SubtitleLanguage.FRENCH, second.saveOptions.subtitleLanguage);
		Assert.NotEqual(0.1f, second.saveOptions.masterVolume);
		// The language and vsync options take effect after one step.
		Engine.Step();
		Assert.Equal("fr", LanguageManager.Instance.LoadedLanguage);
		Assert.Equal(0, QualitySettings.vSyncCount);
		// A corrupt file loads as a new save; each new slot is its own.
		Object.DestroyImmediate(second.gameObject);
		// A file that cannot be parsed must still leave the manager ready.
		File.WriteAllText(SavePath, "corrupt");
		Assert.True(SaveManager.GetInstance().isSaveGameReady);
		// Each slot number gives its own data object.
		var slots = new SaveSystem<SaveGame>("slots");
		Assert.NotSame(slots.GetData(2), slots.GetData(1));
	}

	[Fact]
	public void NeighboursOutOfTheWorldFadeAndCleanExitsArriveAtTheirStartPoint()
	{
		LevelLoader loader = LevelScene.Boot();
		LevelScene.Level("Town", null, ("Cave", 3f, false), ("Far", -3f, true));
		// Cave is marked as outside the world.
		LevelScene.Level("Cave", l => l._isInWorld = false, ("Town", -3f, false));
		LevelScene.Level("Far", null, ("Town", 3f, true));
		loader.CleanLoadLevel("Town");
		Until(() => Current(loader) == "Town" && !loader._whiteScreen.activeSelf);
		// Far is reached only through a clean exit, so it is not preloaded, yet its exit is still
		// a trigger.
		Assert.False(loader.IsLevelLoaded("Far"));
		Assert.True(LevelScene.Exit(loader.CurrentLevel, "Far").isTrigger);

		// A clean exit reloads and puts the player at the arrival point of the way back, facing as it does.
		Walk(loader, -10f, "Far");
		// Far's way back sits at x=3, so the arrival point is x=1, and the player faces +x, the up
		// direction of that exit.
		Near(new Vector3(1, 0, 0), Player.transform.position);
		Near(new Vector3(1, 0, 0), Player.GetComponentInChildren<BehaviourManager>().lastActiveDirection);

		// Changing to a level that is not loaded clean-loads it.
		loader.ChangeLevel("Town");
		// Town is not loaded from Far, so this change clean-loads it.
		Until(() => loader.IsLevelLoaded("Cave") && !loader._whiteScreen.activeSelf);
		LevelSettings town = loader.CurrentLevel, cave = LevelScene.Get("Cave");
		// An out-of-world neighbour is loaded with its root inactive.
		Assert.False(cave.gameObject.activeSelf);

		// A neighbour out of the world is swapped in only behind the white fade.
		loader.ChangeLevel("Cave");
		// The swap waits behind the fade: white on and input off, with Town still showing.
		Assert.True(loader._whiteScreen.activeSelf);
		Assert.False(JotunUtil.Input.GetEnabled());
		Assert.False(cave.gameObject.activeSelf);
		Assert.True(town._levelObjects.activeSelf);
		Until(() => cave.gameObject.activeSelf);
		Assert.True(cave._levelObjects.activeSelf);
		// Once Cave is shown, Town's whole root is deactivated.
		Assert.False(town.gameObject.activeSelf);
		Assert.True(JotunUtil.Input.GetEnabled());
		Until(() => !loader._whiteScreen.activeSelf);
	}

	[Fact]
	public void ACleanLoadStartedWhileOneIsPendingReplacesIt()
	{
		LevelLoader loader = LevelScene.Boot();
		LevelScene.Level("A", null);
		LevelScene.Level("B", null);
		loader.CleanLoadLevel("A");
		Run(0.05f);
		// Starts a second clean load 0.05 s into the first.
		loader.CleanLoadLevel("B");
		Until(() => loader.CurrentLevel != null);
		Assert.Equal("B", Current(loader));
		// The pending load of A is replaced, so A is never built.
		Assert.DoesNotContain(LevelScene.built, l => l._levelName == "A");
		Assert.True(JotunUtil.Input.GetEnabled());
		Assert.NotNull(EventSystem.current);
	}

	[Fact]
	public void TemporaryFlagsGoOnARealLevelChangeAndStartMenuIsNotSaved()
	{
		LevelLoader loader = LevelScene.Boot();
		LevelScene.Level("A", null, ("B", 3f, false));
		LevelScene.Level("B", null, ("A", -3f, false));
		LevelScene.Level("StartMenu", null);
		loader.CleanLoadLevel("A");
		Until(() => loader.IsLevelLoaded("B"));
		// Added with true, the flag is temporary. ODIN_SEEN, added with false, is permanent.
		// TEMP_MIMIR_WELL_CHECKPOINT is added as temporary and then again as permanent, and it
		// survives the change.
		Save.AddFlag(JotunFlag.TEMP_BOSS_FIGHT, true);
		Save.AddFlag(JotunFlag.ODIN_SEEN, false);
		Save.AddFlag(JotunFlag.TEMP_MIMIR_WELL_CHECKPOINT, true);
		Save.AddFlag(JotunFlag.TEMP_MIMIR_WELL_CHECKPOINT, false);
		// Changing to the current level keeps temporary flags; changing to B clears them.
		loader.ChangeLevel("A");
		Assert.True(Save.HasFlag(JotunFlag.TEMP_BOSS_FIGHT));
		loader.ChangeLevel("B");
		Assert.False(Save.HasFlag(JotunFlag.TEMP_BOSS_FIGHT));
		Assert.True(Save.HasFlag(JotunFlag.ODIN_SEEN));
		Assert.True(Save.HasFlag(JotunFlag.TEMP_MIMIR_WELL_CHECKPOINT));

		// With the file deleted, its absence after loading StartMenu shows that the change did not
		// save.
		File.Delete(SavePath);
		loader.ChangeLevel("StartMenu");
		Until(() => Current(loader) == "StartMenu");
		Assert.False(File.Exists(SavePath));
	}
}

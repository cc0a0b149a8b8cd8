// The start: does the engine's part and no more. It builds the scenes a scene file would hold, registers them,
// loads the boot scene, drives frames and presses keys, and prints what the game's own objects report.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
	/// <summary>
	/// Creates the object with its components already added; SetParent with false keeps the new
	/// object's local position, rotation and scale as given under the parent, and a null parent
	/// leaves it at the scene root.
	/// </summary>
	static GameObject Obj(string name, Transform parent, params Type[] components)
	{
		var go = new GameObject(name, components);
		if (parent != null) go.transform.SetParent(parent, false);
		return go;
	}

	/// <summary>A serialized private field, as the scene file sets it.</summary>
	static void Set(object target, string field, object value) => target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

	/// <summary>
	/// Loop keeps the clip playing, while Once lets it end, and through BehaviourManager that
	/// ending terminates the running behaviour. Each event name is set at the index of its place in
	/// events, in the "Name" or "Name:argument" form that BehaviourManager splits.
	/// </summary>
	static tk2dSpriteAnimationClip Clip(string name, int frames, bool loop = false, params string[] events)
	{
		var clip = new tk2dSpriteAnimationClip(name, 10f, loop ? tk2dSpriteAnimationClip.WrapMode.Loop : tk2dSpriteAnimationClip.WrapMode.Once, frames);
		for (int i = 0; i < events.Length; i++) clip.SetEvent(i, events[i]);
		return clip;
	}

	/// <summary>A character: a Rigidbody2D root, its body collider, its Pawn, its animated sprite (blank art) and its behaviours.</summary>
	static GameObject Character(string name, Transform parent, tk2dSpriteAnimationClip[] clips, params Type[] behaviours)
	{
		// The Rigidbody2D must sit on the root: BaseBehaviour and BehaviourManager find it with
		// GetComponentInParent, behaviours search under it for the Pawn, animator and sprite, and
		// BehaviourManager adds a PhysicsManager to it when it has none.
		GameObject root = Obj(name, parent, typeof(Rigidbody2D));
		Obj("Body", root.transform, typeof(BoxCollider2D));
		Obj("Pawn", root.transform, typeof(Pawn));
		GameObject sprite = Obj("Sprite", root.transform, typeof(tk2dSprite), typeof(tk2dSpriteAnimation), typeof(tk2dSpriteAnimator));
		sprite.GetComponent<tk2dSpriteAnimation>().clips = clips;
		// The animator finds clips by name in this library, so every animation name a behaviour
		// plays must be one of the clips passed in.
		sprite.GetComponent<tk2dSpriteAnimator>().Library = sprite.GetComponent<tk2dSpriteAnimation>();
		// The order of the behaviour types is their priority: BehaviourManager takes the first
		// one, in component order, whose CanExecute is true, so for the player an attack outranks
		// a power, which outranks moving.
		Obj("Behaviours", root.transform, behaviours).AddComponent<BehaviourManager>();
		return root;
	}

	/// <summary>A hit volume in front of a character: its owner's damage, once per body it touches.</summary>
	static void Weapon(GameObject character, float x)
	{
		// The x offset puts the volume beside the body: 0.8 for the player and -0.8 for the enemy,
		// mirroring each other.
		GameObject weapon = Obj("Weapon", character.transform, typeof(BoxCollider2D), typeof(DamageOnCollide));
		weapon.transform.localPosition = new Vector3(x, 0, 0);
		// As a trigger it reports overlaps without pushing the bodies it touches.
		weapon.GetComponent<BoxCollider2D>().isTrigger = true;
	}

	/// <summary>A menu row: a button with its label and its action, under a canvas with a bounded selector.</summary>
	static GameObject Row(Transform canvas, string label, Type action)
	{
		// The label is also the object's name, which Submit and GameObject.Find look up, and the
		// Text child is what Main reads back from the row.
		GameObject row = Obj(label, canvas, typeof(HorizontalLayoutGroup), typeof(MenuButton), action);
		Obj("Label", row.transform, typeof(Text)).GetComponent<Text>().text = label;
		return row;
	}

	static Transform Canvas(string name, Transform parent)
	{
		GameObject canvas = Obj(name, parent, typeof(Canvas));
		// The selector's two images are siblings of the rows under the same canvas.
		BoundedMenuSelector selector = Obj("Selector", canvas.transform, typeof(BoundedMenuSelector)).GetComponent<BoundedMenuSelector>();
		selector._selectorLeft = Obj("Left", canvas.transform, typeof(Image)).GetComponent<Image>();
		selector._selectorRight = Obj("Right", canvas.transform, typeof(Image)).GetComponent<Image>();
		return canvas.transform;
	}

	/// <summary>The persistent objects: level loader with its white fades, services, pause menu, camera and player.</summary>
	static void Boot()
	{
		// The game keeps its LanguageManager through scene loads with a PersistentObject on the boot's persistent object.
		GameObject loaderObject = Obj("LevelLoader", null, typeof(PersistentObject));
		LevelLoader loader = loaderObject.AddComponent<LevelLoader>();
		loader._whiteScreen = Obj("WhiteScreen", loaderObject.transform, typeof(Image));
		foreach (var type in new[] { FadeEverything.FadeType.FADE_IN_ZERO_TO_ONE, FadeEverything.FadeType.FADE_OUT_ONE_TO_ZERO })
		{
			GameObject fadeObject = Obj(type.ToString(), loaderObject.transform);
			// Deactivated before FadeEverything is added, so its Awake and OnEnable wait until the
			// object is switched on.
			fadeObject.SetActive(false);
			FadeEverything fade = fadeObject.AddComponent<FadeEverything>();
			(fade._fadeType, fade._fadeTime) = (type, 0.3f);
			// Both fades drive the one white screen image, each with a _fadeTime of 0.3.
			fade._targets.Add(loader._whiteScreen);
			if (type == FadeEverything.FadeType.FADE_IN_ZERO_TO_ONE) loader._whiteTransitionIn = fade; else loader._whiteTransitionOut = fade;
		}
		// The EventSystem here becomes the EventSystem.current that Submit passes to the buttons.
		Obj("Services", loaderObject.transform, typeof(PlatformManager), typeof(SaveManager), typeof(MusicManager), typeof(EventSystem));
		// CameraController moves the rig; the camera under it is left to ScreenShake's local offset.
		GameObject rig = Obj("CameraRig", loaderObject.transform, typeof(CameraController));
		// The MainCamera tag is what Camera.main looks for.
		Obj("MainCamera", rig.transform, typeof(Camera), typeof(tk2dCamera)).tag = "MainCamera";

		Obj("MenuSounds", Obj("PauseScreen", loaderObject.transform, typeof(PauseScreen)).transform, typeof(AudioManager));
		// The boot menu canvas sits at the scene root, not under the loader. Main submits this row
		// and waits for StartMenu, then prints the health and healing charges found in the current
		// save game.
		ChangeLevelPreviewMenuAction preview = Row(Canvas("BootMenu", null), "Preview", typeof(ChangeLevelPreviewMenuAction)).GetComponent<ChangeLevelPreviewMenuAction>();
		(preview._levelName, preview._playerHealth) = ("StartMenu", 100f);
		preview._godPowers.AddRange(new[] { GodPowerType.HEALING, GodPowerType.HEALING });

		// These clip names must match the animation names set on the behaviours below.
		GameObject player = Character("Player", null, new[] { Clip("MoveIn", 2), Clip("Move", 4, true), Clip("Attack", 4), Clip("Power", 3) },
			typeof(PlayerAttackBehaviour), typeof(PlayerPowerBehaviour), typeof(PlayerMoveBehaviour));
		(player.tag, player.layer) = ("Player", 10);
		// Kept through scene loads, so the same player object walks from level to level.
		UnityEngine.Object.DontDestroyOnLoad(player);
		player.GetComponentInChildren<PlayerAttackBehaviour>()._animationName = "Attack";
		player.GetComponentInChildren<PlayerPowerBehaviour>()._animationName = "Power";
		PlayerMoveBehaviour move = player.GetComponentInChildren<PlayerMoveBehaviour>();
		(move._inAnimation, move._loopAnimation, move._speed) = ("MoveIn", "Move", 5f);
		Weapon(player, 0.8f);
		GameObject powers = Obj("Powers", player.transform, typeof(GodPowersManager), typeof(AudioManager));
		HealingGodPower healing = Obj("Healing", powers.transform, typeof(HealingGodPower)).GetComponent<HealingGodPower>();
		(healing._type, healing._healValue, healing._powerAnimation) = (GodPowerType.HEALING, 30f, "");
		// Each new level turns the powers off for a frame, which refills their charges.
		Set(Obj("LevelReset", player.transform, typeof(EnableOnLevelLoad)).GetComponent<EnableOnLevelLoad>(), "_root", powers);
		// CameraController would fall back to the player anyway when _target is empty.
		rig.GetComponent<CameraController>()._target = player.transform;
	}

	/// <summary>A level: its root tagged "Level", its settings, a start point and a seamless exit to the neighbour.</summary>
	static LevelSettings Level(string name, string neighbour, float exitX)
	{
		// A new object starts at the world origin, so the local positions below are also world
		// positions.
		GameObject root = Obj(name, null);
		root.tag = "Level";
		LevelSettings level = root.AddComponent<LevelSettings>();
		level._levelName = name;
		level._levelObjects = Obj("Objects", root.transform);
		level._startPoint = Obj("Start", root.transform);
		level._startPoint.transform.localRotation = Quaternion.Euler(0, 0, -90);
		// Without a neighbour the level has no exit, as with StartMenu.
		if (neighbour == null) return level;
		GameObject exit = Obj("To" + neighbour, root.transform, typeof(BoxCollider2D));
		exit.transform.localPosition = new Vector3(exitX, 0, 0);
		// An exit on the right (exitX above 0) turns -90 degrees and one on the left +90, so in
		// both cases its local down axis points back into the level.
		exit.transform.localRotation = Quaternion.Euler(0, 0, exitX > 0 ? -90 : 90);
		(exit.GetComponent<BoxCollider2D>().size, exit.GetComponent<BoxCollider2D>().isTrigger) = (new Vector2(6, 1), true);
		GameObject arrive = Obj("Arrive", exit.transform);
		// Two units along that local down axis: with the exit at x 6, Arrive lies at world x 4; in
		// Hub, with the exit at -6, at x -4.
		arrive.transform.localPosition = new Vector3(0, -2, 0);
		// The define ties the exit trigger to the neighbour's name, which is also the scene name
		// registered in Main.
		level._transitionDefines.Add(new LevelSettings.LevelTransitionDefine { levelName = neighbour, transitionObject = exit, transitionStartPoint = arrive.transform });
		return level;
	}

	static void StartMenu()
	{
		LevelSettings menu = Level("StartMenu", null, 0);
		menu._isInWorld = false;
		// The canvas hangs under the level root, so its rows belong to this level.
		Transform canvas = Canvas("StartMenuCanvas", menu.transform);
		Row(canvas, "Subtitles", typeof(ChangeSubtitleLanguageMenuAction));
		Row(canvas, "LoadGame", typeof(LoadGameMenuAction));
	}

	static void FirstLevel()
	{
		LevelSettings level = Level("Nature_Draugr", "Hub", 6f);
		// The enemy sits under _levelObjects at x 3.5; its only behaviour is FollowBehaviour, with
		// Walk as its looping clip.
		GameObject enemy = Character("Draugr", level._levelObjects.transform, new[] { Clip("Walk", 4, true) }, typeof(FollowBehaviour));
		enemy.transform.localPosition = new Vector3(3.5f, 0, 0);
		enemy.GetComponentInChildren<Pawn>()._maxHealth = 50f;
		FollowBehaviour follow = enemy.GetComponentInChildren<FollowBehaviour>();
		(follow._animationName, follow._speed, follow._distance, follow._minDistance) = ("Walk", 1f, 3f, 1.2f);
		follow._target = Obj("PlayerTarget", enemy.transform, typeof(PlayerTarget)).GetComponent<PlayerTarget>();
		Weapon(enemy, -0.8f);
	}

	static void Print(string line) => Console.WriteLine(line);

	/// <summary>
	/// Steps the engine until done returns true, counting each step as 1/60 second; with the
	/// default 10 seconds it gives up after about 600 steps and returns without a sign, so the
	/// later prints show whatever state was reached.
	/// </summary>
	static void Wait(Func<bool> done, float seconds = 10f)
	{
		for (float t = 0; !done() && t < seconds; t += 1f / 60f) Engine.Step();
	}

	/// <summary>
	/// The extra step after release lets one frame see the key up before the next action.
	/// </summary>
	static void Hold(KeyCode key, float seconds)
	{
		Input.SetKey(key, true);
		Engine.Run(seconds);
		Input.SetKey(key, false);
		Engine.Step();
	}

	/// <summary>
	/// Rows are found by object name, which is the label given to Row.
	/// </summary>
	static void Submit(string row) => GameObject.Find(row).GetComponent<MenuButton>().OnSubmit(new BaseEventData(EventSystem.current));

	/// <summary>
	/// The loader's current level name, or "none" before any level is loaded.
	/// </summary>
	static string CurrentLevel => LevelLoader.GetInstance().CurrentLevel != null ? LevelLoader.GetInstance().CurrentLevel._levelName : "none";

	static int Main(string[] args)
	{
		// A path from the first argument, else a temporary folder named with the process id, so
		// separate runs do not share save files.
		Application.persistentDataPath = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "game-example-" + Environment.ProcessId);
		// Each scene name maps to the method that builds it; the names must match the level names
		// and neighbours given to Level, as CurrentLevel and the transitions go by those names.
		SceneManager.Register("Boot", Boot);
		SceneManager.Register("EmptyScene", () => { });
		SceneManager.Register("StartMenu", StartMenu);
		SceneManager.Register("Nature_Draugr", FirstLevel);
		SceneManager.Register("Hub", () => Level("Hub", "Nature_Draugr", -6f));
		// Half a second of frames after Boot lets the services start and the save load before they
		// are read.
		SceneManager.LoadScene("Boot");
		Engine.Run(0.5f);
		SaveManager save = SaveManager.GetInstance();
		Print($"Save loaded from {Application.persistentDataPath}: ready {save.isSaveGameReady}, language {SmartLocalization.LanguageManager.Instance.LoadedLanguage}");

		Submit("Preview");
		// Input being enabled again is also awaited, so the keys pressed next reach the new level.
		Wait(() => CurrentLevel == "StartMenu" && JotunUtil.Input.GetEnabled());
		Print($"Preview save: health {save.currentSaveGame.characterHealth}, healing charges {save.currentSaveGame.GetGodPowerCharges(GodPowerType.HEALING)}; level loaded: {CurrentLevel}");
		GameObject subtitles = GameObject.Find("Subtitles");
		// Selecting the row sends the arrow key to its action, which cycles the subtitle language.
		EventSystem.current.SetSelectedGameObject(subtitles);
		Hold(KeyCode.RightArrow, 0.1f);
		Print($"Subtitle option changed to {subtitles.GetComponentInChildren<Text>().text} ({save.saveOptions.subtitleLanguage}): \"{JotunUtil.LocalizeText("Menu.FullScreen")}\"");
		Submit("LoadGame");
		Wait(() => CurrentLevel == "Nature_Draugr" && JotunUtil.Input.GetEnabled());
		GameObject player = JotunUtil.PlayerObject;
		Print($"Level loaded: {CurrentLevel}, player spawned at {player.transform.position}");

		Hold(KeyCode.D, 0.3f);
		Print($"Player walked to {player.transform.position}");
		Pawn enemy = GameObject.Find("Draugr").GetComponentInChildren<Pawn>();
		// The attack key is held, then one more second runs so the clip and its hit finish before
		// health is read.
		Hold(KeyCode.J, 0.5f);
		Engine.Run(1f);
		Print($"Player attacked ({player.GetComponentInChildren<tk2dSpriteAnimator>().CurrentClip.name}): enemy health {enemy.health} of {enemy.maxHealth}; player health {JotunUtil.PlayerPawn.health}");

		GodPowersManager powers = JotunUtil.GodPowerManager;
		// Subscribed before the power key is pressed, so the use is printed as it happens.
		powers.PowerUsed += type => Print($"God power used: {type}, player health {JotunUtil.PlayerPawn.health}, charges left {powers.GetNumberAvailableCharges()}");
		Hold(KeyCode.L, 0.1f);
		Engine.Run(0.5f);

		string savePath = Path.Combine(Application.persistentDataPath, "savegame.sav");
		// The predicate presses D at each step, so the key stays down until the level becomes Hub
		// or about 10 seconds pass, and is released only afterwards.
		Wait(() => { Input.SetKey(KeyCode.D, true); return CurrentLevel == "Hub"; });
		Input.SetKey(KeyCode.D, false);
		Engine.Run(0.5f);
		Print($"Walked through the transition: level now {CurrentLevel}, player at {player.transform.position}");
		// A save file exists only if the game wrote one during the run.
		Print(File.Exists(savePath) ? $"Save file written: {savePath} ({new FileInfo(savePath).Length} bytes)" : "No save file written");

		return 0;
	}
}

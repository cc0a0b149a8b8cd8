using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using SmartLocalization;

/// <summary>
/// Finds the game's shared objects in the scene as it is now, and holds the one shared player input.
/// </summary>
public static class JotunUtil
{
	private static PlayerInput _input;
	private static GameObject _playerObject;
	private static GameObject _playerDynamicCameraBounds;

	public static IPlayerInput Input
	{
		get
		{
			if (_input == null)
			{
				_input = new PlayerInput();
			}
			return _input;
		}
	}

	/// <summary>
	/// The player's body: the object tagged "Player", which carries the Rigidbody2D.
	/// </summary>
	public static GameObject PlayerObject
	{
		get
		{
			if (_playerObject == null)
			{
				_playerObject = GameObject.FindGameObjectsWithTag("Player").FirstOrDefault();
			}
			return _playerObject;
		}
	}

	public static Pawn PlayerPawn
	{
		get { return PlayerObject != null ? PlayerObject.GetComponentInChildren<Pawn>() : null; }
	}

	public static GodPowersManager GodPowerManager
	{
		get { return Object.FindObjectsOfType<GodPowersManager>().FirstOrDefault(); }
	}

	/// <summary>
	/// The gameplay camera: the tk2dCamera on the main camera.
	/// </summary>
	public static tk2dCamera ExplorationCamera
	{
		get { return Camera.main != null ? Camera.main.GetComponent<tk2dCamera>() : null; }
	}

	public static Camera UICamera
	{
		get
		{
			GameObject uiCamera = GameObject.FindGameObjectsWithTag("UICamera").FirstOrDefault();
			return uiCamera != null ? uiCamera.GetComponent<Camera>() : null;
		}
	}

	/// <summary>
	/// The bosses of the current fight, tagged "Jotun".
	/// </summary>
	public static GameObject[] JotunObjects
	{
		get { return GameObject.FindGameObjectsWithTag("Jotun"); }
	}

	public static MusicManager MusicManager
	{
		get { return Object.FindObjectsOfType<MusicManager>().FirstOrDefault(); }
	}

	public static AudioMixerGroup audioMusic
	{
		get { return MusicManager != null ? MusicManager._musicMixerGroup : null; }
	}

	public static ValhallaStatRecorder CurrentValhallaStatRecorder { get; set; }

	public static LevelSettings CurrentLevel
	{
		get { return LevelLoader.GetInstance() != null ? LevelLoader.GetInstance().CurrentLevel : null; }
	}

	public static TargetLocationsManager TargetLocationsManager
	{
		get { return Object.FindObjectsOfType<TargetLocationsManager>().FirstOrDefault(); }
	}

	/// <summary>
	/// The camera bounds that follow the player; kept once found, since callers switch it off and on.
	/// </summary>
	public static GameObject PlayerDynamicCameraBounds
	{
		get
		{
			if (_playerDynamicCameraBounds == null && PlayerObject != null)
			{
				VelocityModifiedCameraBounds bounds = PlayerObject.GetComponentsInChildren<VelocityModifiedCameraBounds>(true).FirstOrDefault();
				_playerDynamicCameraBounds = bounds != null ? bounds.gameObject : null;
			}
			return _playerDynamicCameraBounds;
		}
	}

	/// <summary>
	/// Set by PlatformManager when the application quits.
	/// </summary>
	public static bool isQuitting { get; set; }

	/// <summary>
	/// The text of the loaded language, or the key itself when there is none.
	/// </summary>
	public static string LocalizeText(string key)
	{
		string text = LanguageManager.Instance.GetTextValue(key);
		return string.IsNullOrEmpty(text) ? key : text;
	}

	public static bool AnyButtonPressed(bool bypassDisable)
	{
		return (bypassDisable || Input.GetEnabled()) && UnityEngine.Input.anyKeyDown;
	}

	/// <summary>
	/// The layers that collide with the given layer in the 2D collision table.
	/// </summary>
	public static int GetLayerMaskFromLayer(int layer)
	{
		int mask = 0;
		for (int i = 0; i < 32; i++)
		{
			if (!Physics2D.GetIgnoreLayerCollision(layer, i))
			{
				mask |= 1 << i;
			}
		}
		return mask;
	}

	/// <summary>
	/// The HUD order of the god powers: the order of the GodPowerType values.
	/// </summary>
	public static int GetGodPowerOrder(GodPowerType type)
	{
		return (int)type;
	}

	public static bool IsConsole(ConsoleType type)
	{
		switch (Application.platform)
		{
			case RuntimePlatform.XboxOne:
				return type == ConsoleType.CONSOLE_ANY || type == ConsoleType.CONSOLE_XBOX_ONE;
			case RuntimePlatform.PS4:
				return type == ConsoleType.CONSOLE_ANY || type == ConsoleType.CONSOLE_PS4;
			case RuntimePlatform.WiiU:
				return type == ConsoleType.CONSOLE_ANY || type == ConsoleType.CONSOLE_WII_U;
			default:
				return false;
		}
	}
}

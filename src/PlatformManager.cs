using UnityEngine;

/// <summary>
/// Runs the platform's services (store, achievements, users): the desktop store, or the Wii U's.
/// Made on first use, since the platform code calls back into it while it starts.
/// </summary>
public class PlatformManager : MonoBehaviour
{
	private static PlatformManager _instance;

	private IPlatformSpecifics _platform;

	public bool isReady { get; private set; }

	public static PlatformManager Instance
	{
		get
		{
			if (_instance == null)
			{
				PlatformManager[] found = FindObjectsOfType<PlatformManager>();
				_instance = found.Length > 0 ? found[0] : new GameObject("PlatformManager").AddComponent<PlatformManager>();
				_instance.Initialize();
			}
			return _instance;
		}
	}

	void Awake()
	{
		if (_instance != null && _instance != this)
		{
			DestroyImmediate(gameObject);
			return;
		}
		_instance = this;
		DontDestroyOnLoad(gameObject);
		Initialize();
	}

	private void Initialize()
	{
		if (_platform != null)
		{
			return;
		}
		_platform = JotunUtil.IsConsole(ConsoleType.CONSOLE_WII_U) ? (IPlatformSpecifics)new WiiUPlatformSpecifics() : new SteamPlatformSpecifics();
		_platform.Initialize();
		_platform.Enable();
	}

	/// <summary>
	/// Called back by the platform once it has started, whether or not its services are there.
	/// </summary>
	public void ReadyToProceed()
	{
		isReady = true;
	}

	void Update()
	{
		_platform.Update();
	}

	void OnApplicationQuit()
	{
		JotunUtil.isQuitting = true;
		_platform.ShutDown();
	}

	public bool HasActiveUser()
	{
		return _platform.HasActiveUser();
	}

	public void OpenHelp()
	{
		_platform.OpenHelp();
	}

	public void ForceUserSignOut()
	{
		_platform.ForceSignOutUser();
	}

	public void UpdatePlatformStat(JotunStatType stat, float optionalData)
	{
		_platform.UpdatePlatformStat(stat, optionalData);
	}

	public void AddAchievement(string achievementName)
	{
		_platform.AddAchievement(achievementName);
	}
}

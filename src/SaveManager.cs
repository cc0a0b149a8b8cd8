using UnityEngine;

/// <summary>
/// Holds the save game and the options, loaded from and written to the persistent data path.
/// Made on first use, so scripts can read the save from their first Awake.
/// </summary>
public class SaveManager : MonoBehaviour
{
	private static SaveManager _instance;

	private SaveSystem<SaveGame> _saveGameSystem;
	private SaveSystem<SaveOptions> _optionsSystem;

	public static SaveManager GetInstance()
	{
		if (_instance == null)
		{
			SaveManager[] found = FindObjectsOfType<SaveManager>();
			_instance = found.Length > 0 ? found[0] : new GameObject("SaveManager").AddComponent<SaveManager>();
			_instance.Load();
		}
		return _instance;
	}

	public SaveGame currentSaveGame
	{
		get { return _saveGameSystem.GetData(); }
	}

	public SaveOptions saveOptions
	{
		get { return _optionsSystem.GetData(); }
	}

	public bool isSaveGameReady
	{
		get { return _saveGameSystem != null && _saveGameSystem.IsReady && _optionsSystem.IsReady; }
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
		Load();
	}

	void Start()
	{
		saveOptions.ApplyVideoSettings(true);
		saveOptions.ApplyAudioSettings();
		saveOptions.UpdateLanguage();
	}

	private void Load()
	{
		if (_saveGameSystem != null)
		{
			return;
		}
		// A missing file leaves the data empty, and GetData then makes a new save.
		_saveGameSystem = new SteamSaveSystem<SaveGame>("savegame");
		_optionsSystem = new SteamSaveSystem<SaveOptions>("options");
		_saveGameSystem.Load();
		_optionsSystem.Load();
		_saveGameSystem.GetData();
		_optionsSystem.GetData();
	}

	/// <summary>
	/// Writes the save game; withOptions also writes the options, which the menus change in place.
	/// </summary>
	public void SaveGameFile(bool withOptions)
	{
		_saveGameSystem.Save();
		if (withOptions)
		{
			_optionsSystem.Save();
		}
	}
}

using UnityEngine;

/// <summary>
/// The pause menu's root, holding the menus' sounds and the last selected menu row.
/// </summary>
public class PauseScreen : MonoBehaviour
{
	private static PauseScreen _instance;

	public GameObject _lastSelectedGameObject;

	public static PauseScreen GetInstance()
	{
		// Found in the scene on first use, since menu buttons may wake before it.
		if (_instance == null)
		{
			PauseScreen[] found = FindObjectsOfType<PauseScreen>();
			_instance = found.Length > 0 ? found[0] : null;
		}
		return _instance;
	}

	void Awake()
	{
		_instance = this;
	}
}

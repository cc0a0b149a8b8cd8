using UnityEngine;

/// <summary>
/// Disable the root object for a frame whenever the current level changes,
/// then enable it again
/// </summary>
public class EnableOnLevelLoad : MonoBehaviour {

	[SerializeField]
	GameObject _root;

	string currentLevelName;
	void Update()
	{
		if (LevelLoader.GetInstance().CurrentLevel != null)
		{
			// The frame a new level name is seen, the root is turned off; on the next frame it is
			// turned back on.
			if (currentLevelName != LevelLoader.GetInstance().CurrentLevel._levelName)
			{
				_root.SetActive(false);
			}
			else if(!_root.activeSelf)
			{
				_root.SetActive(true);
			}
			// Stored after the comparison, which makes the disable last exactly one frame.
			currentLevelName = LevelLoader.GetInstance().CurrentLevel._levelName;
		}
	}
}

/*
 * Loads the named scene after a delay, counted from each time this object is enabled.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ChangeScene : MonoBehaviour {
	
	
	public string _levelToLoad;
	public float _loadDelay;
	
	private void OnEnable () {
		Invoke("StartLevelLoad", _loadDelay);
	}
	
	private void StartLevelLoad() {
		SceneManager.LoadScene (_levelToLoad);
	}
}

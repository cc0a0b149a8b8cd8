/*
 * On each enable, freezes game time and restores scale 1 after a real-time delay, which keeps
 * counting while time is frozen.
 */
using UnityEngine;
using System.Collections;

public class PauseOnEnable : MonoBehaviour
{
	public float _pauseTime = 0.1f;
	
	private void OnEnable()
	{
		StartCoroutine("Pause");
	}
	IEnumerator Pause()
	{
		Time.timeScale = 0;
		float pauseEndTime = Time.realtimeSinceStartup + _pauseTime;
		
		while (Time.realtimeSinceStartup < pauseEndTime )
		{
			yield return 0;
		}
		Time.timeScale = 1;
	}
}

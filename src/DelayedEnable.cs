/*
 * Once enabled, waits _timeBeforeEnable seconds and then activates every listed object; disabling
 * or destroying this object first cancels the pending call, and re-enabling restarts the wait.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Enable a list of gameobjects after specified delay
/// </summary>
public class DelayedEnable : MonoBehaviour
{
	public float _timeBeforeEnable=5.0f;
	public List<GameObject> _goToEnable = new List<GameObject>();

	void OnEnable()
	{
		Invoke("EnableSelf", _timeBeforeEnable);
	}

	void OnDisable()
	{
		CancelInvoke();
	}

	void OnDestroy()
	{
		CancelInvoke();
		_goToEnable.Clear();
	}

	void EnableSelf()
	{
		foreach (GameObject obj in _goToEnable)
		{
			obj.SetActive(true);
		}
	}
}

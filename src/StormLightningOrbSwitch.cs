/*
 * While enabled, listens to the orb manager's Triggered event and activates every listed object
 * each time it fires.
 */
using System.Collections.Generic;
using UnityEngine;

public class StormLightningOrbSwitch : MonoBehaviour
{
	public StormLightningOrbsManager _orbManager;
	public List<GameObject> _objectsToActivate = new List<GameObject>();

	private void OnEnable()
	{
		_orbManager.Triggered += TriggerSwitch;
	}

	private void OnDisable()
	{
		_orbManager.Triggered -= TriggerSwitch;
	}

	private void TriggerSwitch()
	{
		foreach(GameObject objectToActivate in _objectsToActivate)
		{
			objectToActivate.SetActive(true);
		}
	}
}

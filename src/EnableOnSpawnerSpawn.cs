/*
 * Activates every object in _objectsToEnable whenever any of the listed spawners raises
 * SpawnedObject. The handler is attached only while this component is enabled.
 */
using UnityEngine;

public class EnableOnSpawnerSpawn : MonoBehaviour
{
	public ObjectSpawner[] _spawners;
	public GameObject[] _objectsToEnable;

	private void
	OnEnable()
	{
		foreach (ObjectSpawner objectSpawner in _spawners)
		{
			objectSpawner.SpawnedObject += ObjectSpawned;
		}
	}

	private void
	OnDisable()
	{
		foreach (ObjectSpawner objectSpawner in _spawners)
		{
			objectSpawner.SpawnedObject -= ObjectSpawned;
		}
	}

	private void
	ObjectSpawned()
	{
		foreach (GameObject objectToEnable in _objectsToEnable)
		{
			objectToEnable.SetActive(true);
		}
	}
}

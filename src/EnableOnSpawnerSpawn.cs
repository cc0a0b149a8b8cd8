using UnityEngine;

/// <summary>
/// Turns on the listed objects whenever any listed spawner spawns; they are never turned off here.
/// </summary>
public class EnableOnSpawnerSpawn : MonoBehaviour
{
	public ObjectSpawner[] _spawners;
	public GameObject[] _objectsToEnable;

	private void
	OnEnable()
	{
		ObjectSpawner[] spawners = _spawners;
		// Subscribing on enable and unsubscribing on disable keeps handlers from piling up across
		// reactivations.
		foreach (ObjectSpawner objectSpawner in spawners)
		{
			objectSpawner.SpawnedObject += ObjectSpawned;
		}
	}

	private void
	OnDisable()
	{
		ObjectSpawner[] spawners = _spawners;
		foreach (ObjectSpawner objectSpawner in spawners)
		{
			objectSpawner.SpawnedObject -= ObjectSpawned;
		}
	}

	private void
	ObjectSpawned()
	{
		GameObject[] objectsToEnable = _objectsToEnable;
		foreach (GameObject objectToEnable in objectsToEnable)
		{
			objectToEnable.SetActive(true);
		}
	}
}

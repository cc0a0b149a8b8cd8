using UnityEngine;

/// <summary>
/// Base of the spawners: subclasses time their spawns and choose where. Each spawned object goes
/// through the spawner's modifiers, then SpawnedObject is raised.
/// </summary>
public class ObjectSpawner : MonoBehaviour
{
	public delegate void SpawnedObjectHandler();
	public event SpawnedObjectHandler SpawnedObject;

	public GameObject _objectPrefab;

	protected virtual void OnEnable()
	{
	}

	protected virtual GameObject CreateObject()
	{
		return InstantiateObject(transform.position);
	}

	protected void SpawnObject()
	{
		GameObject spawnedObject = CreateObject();
		// A skipped spawn is neither modified nor announced.
		if (spawnedObject == null)
		{
			return;
		}
		foreach (SpawnerModifier modifier in GetComponents<SpawnerModifier>())
		{
			modifier.ModifySpawnedObject(spawnedObject);
		}
		if (SpawnedObject != null)
		{
			SpawnedObject();
		}
	}

	/// <summary>
	/// The instance belongs to the current level when there is one, so it goes away with it.
	/// </summary>
	protected GameObject InstantiateObject(Vector3 position)
	{
		GameObject spawnedObject = Instantiate(_objectPrefab);
		spawnedObject.transform.position = position;
		if (JotunUtil.CurrentLevel != null)
		{
			spawnedObject.transform.parent = JotunUtil.CurrentLevel.spawnedObjectHolder;
		}
		return spawnedObject;
	}
}

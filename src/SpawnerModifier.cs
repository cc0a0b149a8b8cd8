/*
 * Base class with an overridable hook for adjusting a spawned object; the default leaves it
 * unchanged.
 */
using UnityEngine;

public class SpawnerModifier : MonoBehaviour
{
	public virtual void
	ModifySpawnedObject(GameObject spawnedObject)
	{
	}
}

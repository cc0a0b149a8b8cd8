/*
 * Sends a spawned object straight away from this modifier's position, at a random speed between
 * _minVelocity and _maxVelocity. The spawned object needs a Rigidbody2D.
 */
using UnityEngine;

public class SpawnerVelocityModifier : SpawnerModifier
{
	public float _minVelocity = 5f;
	public float _maxVelocity = 10f;

	public override void
	ModifySpawnedObject(GameObject spawnedObject)
	{
		Vector2 direction = spawnedObject.transform.position - transform.position;
		direction.Normalize();
		spawnedObject.GetComponent<Rigidbody2D>().velocity = direction * (_minVelocity + (_maxVelocity - _minVelocity) * Random.value);
	}
}

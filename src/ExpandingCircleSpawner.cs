/*
 * Spawns objects on a ring around this object whose radius grows from _startSize to _endSize at
 * _expandingSpeed per second. The object deactivates itself once the end size is reached. A
 * raycast from the center on _stopAtLayer can block a spawn, unless a random share of blocked
 * spawns is kept and moved off the hit along its normal.
 */
using UnityEngine;

public class ExpandingCircleSpawner : ObjectSpawner
{
	public float _ringWidth = 1f;
	public float _startSize = 3f;
	public float _endSize = 10f;
	public float _spawnTime;
	[HideInInspector]
	public float _size;
	public float _expandingSpeed = 1f;
	public float _guaranteedSpawnRatio;
	private float _spawnTimer;

	public LayerType _stopAtLayer = LayerType.UNDEFINED;

	protected override void
	OnEnable()
	{
		_size = _startSize;
		_spawnTimer = 0f;
		base.OnEnable();
	}

	private void
	Update()
	{
		// Clamping to _endSize lets the exact equality check below eventually succeed.
		_size = Mathf.Min(_size + Time.deltaTime * _expandingSpeed, _endSize);
		_spawnTimer += Time.deltaTime;
		if (_spawnTimer >= _spawnTime)
		{
			_spawnTimer -= _spawnTime;
			SpawnObject();
		}
		if (_size == _endSize)
		{
			gameObject.SetActive(false);
		}
	}

	protected override GameObject
	CreateObject()
	{
		// Random direction times a radius jittered by up to half the ring width either way: size 5
		// and width 1 give a distance of 4.5 to 5.5.
		Vector3	spawnPoint = transform.position + (Vector3)(Random.insideUnitCircle.normalized * (_size + (Random.value - 0.5f) * _ringWidth));
		bool	canSpawn = true;
		if (spawnPoint != Vector3.zero)
		{
			Vector3	position = transform.position;
			Vector3	toSpawnPoint = spawnPoint - position;
			if (_stopAtLayer != LayerType.UNDEFINED)
			{
				LayerMask	mask = 1 << (int)_stopAtLayer;
				RaycastHit2D	hit = Physics2D.Raycast(position, toSpawnPoint.normalized, toSpawnPoint.magnitude, mask);
				if (hit.collider != null)
				{
					if (_guaranteedSpawnRatio > 0f && Random.value <= _guaranteedSpawnRatio)
					{
						spawnPoint = hit.point + hit.normal * ((Vector2)position - hit.point).magnitude * Random.value;
					}
					else
					{
						canSpawn = false;
					}
				}
			}
			if (canSpawn)
			{
				return InstantiateObject(spawnPoint);
			}
		}
		return null;
	}
}

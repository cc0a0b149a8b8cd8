/*
 * Every _spawnTime seconds, spawns an object at a random point inside the box and circle colliders
 * under _colliderHolder, choosing a collider with odds set by its area. When _stopAtLayer is set,
 * a raycast from this object (or from _raycastStartOverride) to the point can block the spawn. A
 * random share of blocked spawns is kept and placed off the hit along its normal. When
 * _cancelOnLayer is set, any collider of that layer near the point cancels the spawn. CreateObject
 * returns null whenever nothing is spawned.
 */
using UnityEngine;

public class CollidersSpawner : ObjectSpawner
{
	public Transform _colliderHolder;
	public float _spawnTime;
	public Transform _raycastStartOverride;
	public float _guaranteedSpawnRatio;
	public float _cancelRadiusCheck;
	private float _spawnTimer;

	public LayerType _stopAtLayer = LayerType.UNDEFINED;

	public LayerType _cancelOnLayer = LayerType.UNDEFINED;

	protected override void
	OnEnable()
	{
		_spawnTimer = 0f;
		base.OnEnable();
	}

	private void
	Update()
	{
		_spawnTimer += Time.deltaTime;
		if (_spawnTimer >= _spawnTime)
		{
			// Subtracting keeps the leftover time, so the average rate holds. At most one spawn
			// happens per frame, even after a long frame.
			_spawnTimer -= _spawnTime;
			SpawnObject();
		}
	}

	protected override GameObject
	CreateObject()
	{
		Vector3 spawnPoint = FindRandomPointInColliders(_colliderHolder);
		bool canSpawn = true;
		// Vector3.zero is the "no point found" result of FindRandomPointInColliders, so a real
		// point exactly at the world origin is skipped as well.
		if (spawnPoint != Vector3.zero)
		{
			Vector3	position = _raycastStartOverride == null ? transform.position : _raycastStartOverride.position;
			Vector3	toSpawnPoint = spawnPoint - position;
			if (_stopAtLayer != LayerType.UNDEFINED)
			{
				// Single-bit mask built from the layer index: a value of 8 gives 1 << 8 = 256.
				LayerMask	mask = 1 << (int)_stopAtLayer;
				RaycastHit2D	hit = Physics2D.Raycast(position, toSpawnPoint.normalized, toSpawnPoint.magnitude, mask);
				if (hit.collider != null)
				{
					// With a ratio of 0.3, about 30% of blocked spawns are kept instead of
					// dropped.
					if (_guaranteedSpawnRatio > 0f && Random.value <= _guaranteedSpawnRatio)
					{
						// Example: the ray start is 4 units from the hit and Random.value is 0.5,
						// so the point lands 2 units out from the hit along the surface normal.
						spawnPoint = hit.point + hit.normal * ((Vector2)position - hit.point).magnitude * Random.value;
					}
					else
					{
						canSpawn = false;
					}
				}
			}
			Collider2D	cancelCollider = null;
			if (canSpawn && _cancelOnLayer != LayerType.UNDEFINED)
			{
				LayerMask cancelMask = 1 << (int)_cancelOnLayer;
				// Any collider on the cancel layer within _cancelRadiusCheck of the final point
				// drops the spawn.
				cancelCollider = Physics2D.OverlapCircle(spawnPoint, _cancelRadiusCheck, cancelMask);
				if (cancelCollider != null)
				{
					canSpawn = false;
				}
			}
			if (canSpawn)
			{
				return InstantiateObject(spawnPoint);
			}
		}
		return null;
	}

	/// <summary>
	/// Only box and circle colliders are weighted; other shapes are ignored. Areas come from local
	/// size and radius, not from transform scale. Example: areas 2 and 6 give a roll in [0, 8). A
	/// roll of 2 or less picks the first; otherwise 2 is subtracted and the rest falls within the
	/// second. Returns Vector3.zero when no weighted area exists.
	/// </summary>
	public static Vector3
	FindRandomPointInColliders(Transform collidersHolder)
	{
		var	weightedColliders = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<float, Collider2D>>();
		float	totalArea = 0f;
		foreach (Collider2D	collider2D in collidersHolder.GetComponentsInChildren<Collider2D>())
		{
			BoxCollider2D	boxCollider2D = collider2D as BoxCollider2D;
			if (boxCollider2D != null)
			{
				float	boxArea = boxCollider2D.size.x * boxCollider2D.size.y;
				weightedColliders.Add(new System.Collections.Generic.KeyValuePair<float, Collider2D>(boxArea, collider2D));
				totalArea += boxArea;
			}
			CircleCollider2D	circleCollider2D = collider2D as CircleCollider2D;
			if (circleCollider2D != null)
			{
				float circleArea = circleCollider2D.radius * circleCollider2D.radius * Mathf.PI;
				weightedColliders.Add(new System.Collections.Generic.KeyValuePair<float, Collider2D>(circleArea, collider2D));
				totalArea += circleArea;
			}
		}
		if (totalArea > 0f)
		{
			float	roll = Random.value * totalArea;
			foreach (System.Collections.Generic.KeyValuePair<float, Collider2D> weightedCollider in weightedColliders)
			{
				if (weightedCollider.Key >= roll)
				{
					weightedColliders.Clear();
					return FindRandomPointInCollider(weightedCollider.Value);
				}
				roll -= weightedCollider.Key;
			}
		}
		weightedColliders.Clear();
		return Vector3.zero;
	}

	private static Vector3
	FindRandomPointInCollider(Collider2D collider)
	{
		Vector3	result = Vector3.zero;
		BoxCollider2D	boxCollider2D = collider as BoxCollider2D;
		if (boxCollider2D != null)
		{
			// Each axis is lerped between +half and -half of the box size by a random value. The
			// result is shifted by the offset and then converted to world space, so rotation and
			// scale apply.
			result = new Vector3(Mathf.Lerp(boxCollider2D.size.x * 0.5f, -boxCollider2D.size.x * 0.5f, Random.value), Mathf.Lerp(boxCollider2D.size.y * 0.5f, -boxCollider2D.size.y * 0.5f, Random.value), 0f);
			result += (Vector3)boxCollider2D.offset;
			result = collider.transform.TransformPoint(result);
		}
		CircleCollider2D	circleCollider2D = collider as CircleCollider2D;
		if (circleCollider2D != null)
		{
			// insideUnitCircle gives a uniform point on the disc. Radius and offset are local
			// values, so TransformPoint maps the point into world space.
			result = Random.insideUnitCircle * circleCollider2D.radius + circleCollider2D.offset;
			result = collider.transform.TransformPoint(result);
		}
		return result;
	}
}

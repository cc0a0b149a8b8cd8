using UnityEngine;

public class SpawnCollisionFXOnCollide : BaseOnCollide
{
	public GameObject _objectPrefab;

	GameObject _spawnedObject;

	protected override void InternalRelayedOnTriggerEnter2D(Collider2D other, Collider2D self)
	{
		bool placeFX = false;
		// A single FX instance is reused; it is placed again only when it is newly created or has
		// been deactivated.
		if (_spawnedObject == null)
		{
			_spawnedObject = Instantiate(_objectPrefab);
			_spawnedObject.transform.parent = LevelLoader.GetInstance().CurrentLevel.spawnedObjectHolder;
			placeFX = true;
		}
		if (!_spawnedObject.activeSelf)
		{
			placeFX = true;
		}
		if (placeFX)
		{
			tk2dSprite sprite = self.attachedRigidbody.GetComponentInChildren<tk2dSprite>();
			// Without a sprite the cast starts from this object.
			Vector3 origin = sprite != null ? sprite.transform.position : transform.position;

			// The cast only looks at the layer of the collider that was hit.
			int layerMask = 1 << other.gameObject.layer;
			// delta from the collision contact point relative to the center of the object
			Vector3 collisionDelta = (other.bounds.center - origin) * 2;
			if (sprite != null && other.OverlapPoint(sprite.transform.position))
			{
				// if the collider is coincident with the origin point of the projectile, just place it on top of the projectile
				// otherwise it's moving really fast and doing a line cast will not allow for the FX trigger to be detected on the collider
				_spawnedObject.transform.position = new Vector3(sprite.transform.position.x,
																sprite.transform.position.y,
																sprite.transform.position.z - .0001f);
			}
			else
			{
				// get the collision contact point by throwing a projectile size circle at the hit collider until it hits it
				RaycastHit2D result = Physics2D.CircleCast(origin, (self as CircleCollider2D)?.radius ?? 1f, collisionDelta, collisionDelta.magnitude, layerMask);
				if (result.collider == null)
				{
					// catchall, start FX on the collider center
					_spawnedObject.transform.position = self.bounds.center;
				}
				else
				{
					// this will place it slightly behind the projectile's sprite 
					// so the sprite's animation might meld with the FX
					_spawnedObject.transform.position = new Vector3(result.point.x,
																	result.point.y,
																	sprite != null ? sprite.transform.position.z - .0001f : transform.position.z);
				}
			}
			// Activated only after it has been positioned, so it never shows for a frame at its
			// old spot.
			_spawnedObject.SetActive(true);
		}
	}
}

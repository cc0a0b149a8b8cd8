/*
 * Animates a rock dropping onto this object's position while its ground shadow fades in, then
 * darkens and shrinks. Update advances a timer and calls UpdateElements to place both. On landing
 * it enables the rock's collider, zeroes the rock pawn's health and schedules destruction four
 * seconds later. The shadow is hidden _shadowDestroyTime after landing.
 */
using UnityEngine;

public class FallingRock : MonoBehaviour
{
	public float _fallTime;
	public GameObject _shadowObject;
	public GameObject _rockObject;
	public float _fallSpeed = 10.0f;
	public float _shadowShrinkTime = 0.5f;
	public float _smallestSize = 0.3f;
	public float _idleAlpha = 0.7f;
	public float _shadowDestroyTime = 0.2f;
	private Vector3 _shadowIdleScale;
	private Vector3 _rockStartPosition;
	private float _timer;
	private SpriteRenderer _shadowSprite;
	private Pawn _rockPawn;
	private Collider2D _rockCollider;

	private void Start()
	{
		_shadowSprite = _shadowObject.GetComponentInChildren<SpriteRenderer>();
		_shadowIdleScale = _shadowSprite.transform.localScale;
		_rockPawn = _rockObject.GetComponentInChildren<Pawn>();
		_rockCollider = _rockObject.GetComponentInChildren<Collider2D>();
		// With _fallTime 2 and _fallSpeed 10 the rock starts 20 units above where it was placed.
		_rockStartPosition = _rockObject.transform.position + Vector3.up * _fallTime * _fallSpeed;
		if(_rockCollider != null)
		{
			_rockCollider.gameObject.SetActive(false);
		}
		UpdateElements();
	}

	private void Update()
	{
		if (_timer < _fallTime + _shadowDestroyTime)
		{
			_timer += Time.deltaTime;
			if (_timer < _fallTime)
			{
				UpdateElements();
			}
			// Zeroing health just below makes this landing block run only once.
			if (_rockPawn.health > 0 && _timer >= _fallTime)
			{
				// The landing frame puts the rock on the target point and the shadow at its end size.
				UpdateElements();
				if(_rockCollider != null)
				{
					_rockCollider.gameObject.SetActive(true);
				}
				_rockPawn.health = 0;
				Invoke("DestroySelf", 4.0f);
			}
			if (_shadowSprite.enabled && _timer >= _fallTime + _shadowDestroyTime)
			{
				_shadowSprite.enabled = false;
			}
		}
	}

	private void UpdateElements()
	{
		// Earlier the shadow only fades in; in the last _shadowShrinkTime seconds it darkens to
		// black and shrinks toward _smallestSize.
		if (_fallTime - _timer > _shadowShrinkTime)
		{
			_shadowSprite.color = Color.Lerp(Color.clear, Color.black * _idleAlpha, _timer / (_fallTime - _shadowShrinkTime));
		}
		else
		{
			float progress = (_fallTime - _timer) / _shadowShrinkTime;
			_shadowSprite.color = Color.Lerp(Color.black, Color.black * _idleAlpha, progress);
			_shadowSprite.transform.localScale = Vector3.Lerp(Vector3.one * _smallestSize, _shadowIdleScale, progress);
		}
		// The 1.5 power eases in: at half the fall time the rock has covered about 35% of the
		// distance.
		_rockObject.transform.position = Vector3.Lerp(_rockStartPosition, transform.position, Mathf.Pow(_timer / _fallTime, 1.5f));
	}
	
	private void DestroySelf()
	{
		Destroy(gameObject);
	}
}

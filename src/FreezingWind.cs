/*
 * Drives a freezing wind event around the player. Snow builds while the player is inside any
 * registered danger collider and fades once they leave. A wind timer runs from enable through
 * windup, damage and winddown phases and feeds UpdateEffects an intensity for shader colors,
 * animation rates and screen shake. FreezingWindZone components register the danger and safe
 * colliders.
 */
using UnityEngine;
using System.Collections.Generic;

public class FreezingWind : MonoBehaviour
{
	public ScreenShake _screenshake;
	public ManagedMusic _sound;
	public List<GameObject> _snowEffects = new List<GameObject>();
	public List<GameObject> _windEffects = new List<GameObject>();
	public float _windupTime;
	public float _damageTime;
	public float _winddownTime;
	public float _damagePerSecond;
	public float _freezeDuration = 7.0f;
	public float _snowFadeInTime = 10.0f;
	public float _snowFadeOutTime = 4.0f;
	private float _snowIntensity;
	private float _windTimer;
	private bool _isGettingOut;
	private Color _startingColor = Color.white;
	private Color _endingColor = Color.white;

	private List<Collider2D> _dangerColliders = new List<Collider2D>();
	private List<Collider2D> _safeColliders = new List<Collider2D>();

	private List<AnimateUV> _snowEffectAnimations = new List<AnimateUV>();
	private List<AnimateUV> _windEffectAnimations = new List<AnimateUV>();

	private void Awake()
	{
		foreach (GameObject snowEffect in _snowEffects)
		{
			_snowEffectAnimations.AddRange(snowEffect.GetComponentsInChildren<AnimateUV>());
		}
		foreach (GameObject windEffect in _windEffects)
		{
			_windEffectAnimations.AddRange(windEffect.GetComponentsInChildren<AnimateUV>());
		}
		_startingColor.a = 0;
		UpdateEffects(0.0f);
	}

	private void OnEnable()
	{
		_isGettingOut = false;
		_windTimer = 0.0f;
	}

	private void OnDestroy()
	{
		foreach (GameObject snowEffect in _snowEffects)
		{
			DestroyImmediate(snowEffect.GetComponent<Renderer>());
		}
		foreach (GameObject windEffect in _windEffects)
		{
			DestroyImmediate(windEffect.GetComponent<Renderer>());
		}
	}

	private void Update()
	{
		bool isInDangerZone = IsInDangerZone(JotunUtil.PlayerObject.transform.position);
		bool isInSafeZone = IsInSafeZone(JotunUtil.PlayerObject.transform.position);
		// While leaving is flagged, the snow keeps fading even back inside the zone; dividing by
		// the negated fade-out time makes the step negative. With _snowFadeInTime 10, snow gains
		// 0.1 per second.
		_snowIntensity = Mathf.Clamp01(_snowIntensity + Time.deltaTime / (isInDangerZone && !_isGettingOut ? _snowFadeInTime : -_snowFadeOutTime));
		if (!isInDangerZone)
		{
			_isGettingOut = true;
			// Leaving before the cycle has started, or after the snow is gone, jumps the timer
			// past the winddown so the wind stays off.
			if (_windTimer == 0.0f || _snowIntensity == 0.0f)
			{
				_windTimer = _windupTime + _damageTime + _winddownTime;
			}
			if (_sound.gameObject.activeSelf)
			{
				JotunUtil.MusicManager.StopMusic(_sound, _sound._musicLayer);
			}
		}
		else if(_snowIntensity <= 0.0f && _isGettingOut)
		{
			// Re-entering clears the leaving flag only after the snow has fully faded; the timer
			// is put past the winddown, so snow returns without another wind cycle.
			_isGettingOut = false;
			_windTimer = _windupTime + _damageTime + _winddownTime;
		}

		// The zero-timer frame is the cycle's first frame, where sound and screen shake are
		// switched on.
		if (_windTimer == 0.0f)
		{
			_sound.gameObject.SetActive(true);
			_screenshake.gameObject.SetActive(true);
			UpdateEffects(0.0f);
		}
		else if (_windTimer < _windupTime)
		{
			UpdateEffects(_windTimer / _windupTime);
		}
		else if (_windTimer < _windupTime + _damageTime)
		{
			UpdateEffects(1.0f);
			// Damage is scaled by frame time, so it totals _damagePerSecond over each second.
			if (isInDangerZone && !isInSafeZone && !_isGettingOut)
			{
				JotunUtil.PlayerPawn.ApplyDamage(new DamageDefine(DamageType.FREEZE, _damagePerSecond * Time.deltaTime, Vector2.zero, _freezeDuration, null));
			}
		}
		else if (_windTimer < _windupTime + _damageTime + _winddownTime)
		{
			// Subtracting the earlier phases gives the time into winddown; halfway through,
			// intensity is 0.5.
			UpdateEffects(1.0f - (_windTimer - _damageTime - _windupTime) / _winddownTime);
		}
		else
		{
			UpdateEffects(0.0f);
			_screenshake.gameObject.SetActive(false);
		}
		_windTimer += Time.deltaTime;
	}

	private void UpdateEffects(float intensity)
	{
		foreach (AnimateUV snowEffect in _snowEffectAnimations)
		{
			// Snow keeps 10% of its animation rate at zero intensity, so with intensity 0.5 the
			// rate modifier is 0.55.
			snowEffect.ChangeAnimationRateModifier(0.1f + 0.9f * intensity);
			snowEffect.GetComponent<Renderer>().material.SetColor("_Color", Color.Lerp(_startingColor, _endingColor, _snowIntensity));
		}
		foreach (AnimateUV windEffect in _windEffectAnimations)
		{
			windEffect.ChangeAnimationRateModifier(intensity);
			// Wind opacity follows the lower of the snow and wind intensities, so wind stays
			// hidden while the snow is faded.
			windEffect.GetComponent<Renderer>().material.SetColor("_Color", Color.Lerp(_startingColor, _endingColor, Mathf.Min(_snowIntensity, intensity)));
		}
		_screenshake.ChangeUsedIntensity(Mathf.Lerp(0.0f, _screenshake._intensity, intensity));
	}

	public void AddSafeCollider(Collider2D safeCollider)
	{
		_safeColliders.Add(safeCollider);
	}

	public void RemoveSafeCollider(Collider2D safeCollider)
	{
		_safeColliders.Remove(safeCollider);
	}

	public void AddDangerCollider(Collider2D dangerCollider)
	{
		_dangerColliders.Add(dangerCollider);
	}

	public void RemoveDangerCollider(Collider2D dangerCollider)
	{
		_dangerColliders.Remove(dangerCollider);
	}

	public bool IsInDangerZone(Vector3 position)
	{
		foreach (Collider2D dangerCollider in _dangerColliders)
		{
			if (dangerCollider.OverlapPoint(position))
			{
				return true;
			}
		}
		return false;
	}
	
	public bool IsInSafeZone(Vector3 position)
	{
		foreach (Collider2D safeCollider in _safeColliders)
		{
			if(safeCollider.OverlapPoint(position))
			{
				return true;
			}
		}
		return false;
	}
}

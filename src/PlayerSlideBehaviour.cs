/*
 * Combines any number of slide areas into one velocity. Other code registers a SlideData with
 * StartSliding and retires it with StopSliding. Update fades each active slide's weight up to 1
 * and each ended slide's weight down to 0, and also decays a boost taken from the velocity at
 * initiation. Each execute step sums the weighted slides, limits the result between the boost and
 * the fastest single slide, then adds knockback or steering from the input. The behaviour starts
 * after slides have existed for _sliedActivationTime, as counted by CanExecute. It ends when no
 * slides or knockback remain, or when a knockback ends with the pawn dead.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerSlideBehaviour : BaseBehaviour
{
	public class SlideData
	{
		public Vector2 _velocity;

		public float _usedVelocityRatio;

		public float _startTimeMultiplier;

		public SlideData(Vector2 velocity, float startTimeMultiplier = 1f)
		{
			_velocity = velocity;
			_usedVelocityRatio = 0f;
			_startTimeMultiplier = startTimeMultiplier;
		}
	}

	public string _slideAnim = "Idle";

	public string _damagedAnim = "Knockback";

	public string _deathAnim = "Death";

	public float _speed = 3f;

	public float _variableForwardRatio = 0.1f;

	public float _forwardEaseInTime = 0.4f;

	public float _slideStartTime = 1f;

	public float _slideChangeSpeed = 0.5f;

	public float _slideStopTime = 0.3f;

	public float _sliedActivationTime = 0.5f;

	private List<SlideData> _slides = new List<SlideData>();

	private List<SlideData> _endedSlides = new List<SlideData>();

	private float _initialVelocityRatio;

	private Vector2 _initialVelocity;

	private Vector2 _boostVelocity;

	private Vector2 _lastUsedSlideVelocity;

	private float _slideActivationTimer;

	private Vector2 _knockbackForce;

	private float _knockbackTimer;

	private float _knockbackTime;

	private Vector2 _forwardInputVelocity;

	private Pawn _pawn;

	public Vector2 lastUsedSlideVelocity
	{
		get
		{
			return _lastUsedSlideVelocity;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		_pawn = _rigidbody.transform.GetComponentInChildren<Pawn>();
	}

	protected override void OnEnable()
	{
		_pawn.Reinitialize += CancelSlide;
		_pawn.Damaged += PawnDamaged;
		base.OnEnable();
	}

	protected override void OnDisable()
	{
		_pawn.Reinitialize -= CancelSlide;
		_pawn.Damaged -= PawnDamaged;
		base.OnDisable();
	}

	protected override void ExecuteInternal()
	{
		// A power can be spent mid-slide without leaving the slide.
		if (JotunUtil.Input.GetButtonDown("Power") && JotunUtil.GodPowerManager.GetNumberAvailableCharges() > 0)
		{
			JotunUtil.GodPowerManager.UsePower();
		}
		Vector2 slideVelocity = Vector2.zero;
		Vector2 fastestSlideVelocity = Vector2.zero;
		foreach (SlideData slide in _slides)
		{
			slideVelocity += slide._velocity * slide._usedVelocityRatio;
			if (slide._velocity.sqrMagnitude > fastestSlideVelocity.sqrMagnitude)
			{
				fastestSlideVelocity = slide._velocity;
			}
		}
		foreach (SlideData endedSlide in _endedSlides)
		{
			slideVelocity += endedSlide._velocity * endedSlide._usedVelocityRatio;
			if (endedSlide._velocity.sqrMagnitude > fastestSlideVelocity.sqrMagnitude)
			{
				fastestSlideVelocity = endedSlide._velocity;
			}
		}
		if (slideVelocity.sqrMagnitude > fastestSlideVelocity.sqrMagnitude)
		{
			// Caps the sum at the fastest single slide: (3,0) and (0,4) at full weight sum to
			// magnitude 5 and are scaled down to 4 along (0.6,0.8).
			slideVelocity = slideVelocity.normalized * fastestSlideVelocity.magnitude;
		}
		if (slideVelocity.sqrMagnitude < _boostVelocity.sqrMagnitude)
		{
			// The decaying boost sets a minimum magnitude, keeping the direction of the summed
			// slides.
			slideVelocity = slideVelocity.normalized * _boostVelocity.magnitude;
		}
		if (_slides.Count > 0 || _endedSlides.Count > 0 || _knockbackTimer > 0f)
		{
			Vector2 steering = Vector2.zero;
			if (_knockbackTimer > 0f)
			{
				// Knockback fades linearly: full force at the start, zero when the timer runs out.
				slideVelocity += _knockbackForce * _knockbackTimer / _knockbackTime;
				_knockbackTimer -= Time.deltaTime;
				// When knockback ends, a living pawn returns to the slide animation and a dead one
				// ends the behaviour.
				if (_knockbackTimer <= 0f)
				{
					if (_pawn.health > 0f)
					{
						_animationName = _slideAnim;
					}
					else
					{
						Terminate();
					}
				}
			}
			else
			{
				steering = JotunUtil.Input.GetInputDirection();
				Vector2 forwardInputTarget = Vector2.zero;
				if (!steering.Equals(Vector2.zero))
				{
					// The target is the slide velocity scaled by how far input points along it;
					// slide (10,0), input (1,0) and ratio 0.1 give (1,0).
					forwardInputTarget = slideVelocity * Vector2.Dot(steering, slideVelocity.normalized) * _variableForwardRatio;
				}
				// Moves a fixed step per second toward the target rather than lerping; slide speed
				// 10, ratio 0.1 and 0.4 s ease give 2.5 units per second.
				_forwardInputVelocity += (forwardInputTarget - _forwardInputVelocity).normalized * (slideVelocity.magnitude * _variableForwardRatio) * Time.deltaTime / _forwardEaseInTime;
				// The perpendicular of (10,0) is (0,-1).
				Vector2 sideways = new Vector2(slideVelocity.y, -slideVelocity.x).normalized;
				// Only the input across the slide steers directly; input along it goes through
				// _forwardInputVelocity.
				steering = sideways * Vector2.Dot(steering, sideways);
			}
			_lastUsedSlideVelocity = slideVelocity;
			_direction = _speed * steering + _forwardInputVelocity + slideVelocity;
			_lastActiveDirection = _direction;
			_manager.physicsManager.ChangeVelocityInternal(_direction);
		}
		else
		{
			Terminate();
		}
	}

	protected override void InitiateInternal()
	{
		_initialVelocityRatio = 1f;
		// Divides out the current total speed modifier, so the boost is stored unmodified.
		_initialVelocity = _rigidbody.velocity * (1f / _manager.physicsManager.totalSpeedModifier);
		_boostVelocity = _initialVelocity;
		_forwardInputVelocity = Vector2.zero;
		_animationName = _slideAnim;
		base.InitiateInternal();
	}

	private void Update()
	{
		// Fully faded slides are dropped at the start of the next Update.
		_endedSlides.RemoveAll((SlideData s) => s._usedVelocityRatio <= 0f);
		foreach (SlideData slide in _slides)
		{
			if (slide._usedVelocityRatio < 1f)
			{
				// With one slide the weight fills over _slideStartTime times its multiplier (1 s
				// by default); with several, over _slideChangeSpeed.
				slide._usedVelocityRatio = Mathf.Min(slide._usedVelocityRatio + Time.deltaTime / ((_slides.Count > 1) ? _slideChangeSpeed : (_slideStartTime * slide._startTimeMultiplier)), 1f);
			}
		}
		foreach (SlideData endedSlide in _endedSlides)
		{
			// Ended slides whose multiplier is zero or less keep their weight and are never
			// dropped.
			if (endedSlide._startTimeMultiplier > 0f)
			{
				endedSlide._usedVelocityRatio = Mathf.Max(0f, endedSlide._usedVelocityRatio - Time.deltaTime / ((_endedSlides.Count > 1) ? _slideChangeSpeed : _slideStopTime));
			}
		}
		if (_boostVelocity.sqrMagnitude > 0f)
		{
			_initialVelocityRatio = Mathf.Max(0f, _initialVelocityRatio - Time.deltaTime / _slideStartTime);
			// This equals _initialVelocity scaled by the ratio, which falls to zero over
			// _slideStartTime.
			_boostVelocity = _initialVelocity.normalized * _initialVelocity.magnitude * _initialVelocityRatio;
		}
	}

	protected override void TerminateInternal()
	{
		foreach (SlideData slide in _slides)
		{
			slide._usedVelocityRatio = 0f;
		}
		_endedSlides.Clear();
		_slideActivationTimer = 0f;
		base.TerminateInternal();
	}

	private void CancelSlide()
	{
		if (_isExecuting)
		{
			Terminate();
		}
	}

	public override bool CanExecute()
	{
		if (_slides.Count > 0 || _endedSlides.Count > 0)
		{
			// The timer grows only on calls to CanExecute, so the delay counts the frames in which
			// it is checked.
			_slideActivationTimer += Time.deltaTime;
		}
		else
		{
			_slideActivationTimer = 0f;
		}
		return _slideActivationTimer >= _sliedActivationTime;
	}

	private void PawnDamaged(DamageDefine damageDefine)
	{
		if (_pawn.health > 0f)
		{
			if (damageDefine.IsDamageType(DamageType.KNOCKBACK))
			{
				_knockbackForce = _rigidbody.position - damageDefine.origin;
				_knockbackForce.Normalize();
				// When the origin is at the body's position, normalizing gives zero, so a random
				// direction is used.
				if (_knockbackForce.sqrMagnitude == 0f)
				{
					_knockbackForce = Random.insideUnitCircle;
				}
				// typeValues[0] is the knockback strength and typeValues[1] is its duration.
				_knockbackForce *= damageDefine.typeValues[0];
				_knockbackTime = damageDefine.typeValues[1];
				_knockbackTimer = _knockbackTime;
				_animationName = _damagedAnim;
			}
		}
		else
		{
			_animationName = _deathAnim;
		}
	}

	public void StartSliding(SlideData slide)
	{
		if (_endedSlides.Contains(slide))
		{
			_endedSlides.Remove(slide);
		}
		if (!_slides.Contains(slide))
		{
			// The starting weight is the last velocity projected onto the new slide: last (4,0)
			// onto slide (2,0) gives 2, clamped to 1; last (0,3) gives 0.
			slide._usedVelocityRatio = Mathf.Clamp01(Vector2.Dot(_lastUsedSlideVelocity.normalized, slide._velocity.normalized) * _lastUsedSlideVelocity.magnitude / slide._velocity.magnitude);
			_slides.Add(slide);
		}
	}

	public void StopSliding(SlideData slide)
	{
		if (_slides.Contains(slide))
		{
			_slides.Remove(slide);
		}
		// A slide that was never started is still added here and fades from its current weight.
		if (!_endedSlides.Contains(slide))
		{
			_endedSlides.Add(slide);
		}
	}
}

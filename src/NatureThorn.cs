/*
 * Grows a thorn by playing its default sprite clip forward and retracts it with a reversed copy.
 * Charged or god-power hits retract it for _retractPause and normal attacks for
 * _smallRetractPause, after which GrowThorn resumes growth; ForceGrow resumes at once. A thorn can
 * wait in an idle clip until told to grow, and a sound accompanies playback.
 */
using System;
using UnityEngine;

public class NatureThorn : MonoBehaviour
{
	public float _retractPause = 4.0f;
	public float _smallRetractPause = 0.1f;
	public float _growRate = 0.5f;
	public float _retractRate = 2.0f;
	public bool _isIdling = true;
	public string _idleAnimationSuffix = "_idle";
	private tk2dSpriteAnimator _animator;
	private tk2dSpriteAnimationClip _reverseClip;
	private float _currentGrowRate = 1.0f;
	private float _baseFPS;
	private bool _isGrowing;
	private AudioManager _audioManager;
	private bool _firstGrowNoSound;

	private void Start()
	{
		GetComponentInChildren<tk2dSprite>().CachedRenderer.enabled = true;
		_animator = GetComponentInChildren<tk2dSpriteAnimator>();
		_audioManager = GetComponentInChildren<AudioManager>();
		GetComponentInChildren<Pawn>().Damaged += ThornDamaged;
		
		_reverseClip = new tk2dSpriteAnimationClip();
		_reverseClip.CopyFrom(_animator.DefaultClip);
		Array.Reverse(_reverseClip.frames);
		_baseFPS = _animator.DefaultClip.fps;
		_currentGrowRate = _growRate;

		if (_isIdling)
		{
			StartIdleAnimation();
		}
		else
		{
			_firstGrowNoSound = true;
		}
	}

	private void StartIdleAnimation()
	{
		_isIdling = true;
		// With fps zero, and Update returning early while idling, the idle clip stays paused.
		_animator.ClipFps = 0;
		_animator.Play(_animator.DefaultClip.name + _idleAnimationSuffix);
	}

	private void Update()
	{
		if (_isIdling || !_animator.gameObject.activeSelf)
		{
			return;
		}
		
		tk2dSpriteAnimationClip clip = _currentGrowRate >= 0 ? _animator.DefaultClip : _reverseClip;
		if (clip != _animator.CurrentClip)
		{
			if (_animator.CurrentClip == _animator.DefaultClip || _animator.CurrentClip == _reverseClip)
			{
				// Mirrors the frame index so that switching direction keeps the pose: frame 2 of a
				// 10-frame clip becomes frame 7 of the other.
				int prevFrame = _animator.CurrentClip.frames.Length - 1 - _animator.CurrentFrame;
				_animator.PlayFromFrame(clip, prevFrame);
			}
			else
			{
				_animator.Play(clip);
			}
		}
		// A retract rate of 2 plays the reverse clip at twice the base fps.
		_animator.ClipFps = Mathf.Abs(_baseFPS * _currentGrowRate);
		if(!_animator.IsPlaying(_reverseClip) && !_animator.IsPlaying(_animator.DefaultClip))
		{
			if(_isGrowing)
			{
				_audioManager.StopLoop("Root");
			}
			_isGrowing = false;
		}
		else
		{
			if(!_isGrowing)
			{
				// The first growth of a thorn that did not start idle is silent.
				if(!_firstGrowNoSound)
				{
					_audioManager.PlaySound("Root", UnityEngine.WiiU.AudioOutput.TV);
				}
				else
				{
					_firstGrowNoSound = false;
				}
			}
			_isGrowing = true;
		}
	}

	private void GrowThorn()
	{
		_currentGrowRate = _growRate;
		_isIdling = false;
	}

	private void RetractThorn(float retractTime)
	{
		// A small retract is skipped while any invoke is pending, so normal hits don't cut short a
		// longer pause; a zero _retractRate disables retraction.
		if(!IsInvoking() || retractTime != _smallRetractPause)
		{ 
			if (_retractRate > 0.0f)
			{
				_currentGrowRate = -_retractRate;
				CancelInvoke("GrowThorn");
			
				Invoke("GrowThorn", retractTime);
			}
		}
	}
	
	private void ThornDamaged(DamageDefine define)
	{
		if (define.IsDamageType(DamageType.THORA_CHARGED_ATTACK) || define.IsDamageType(DamageType.GOD_POWER))
		{
			RetractThorn(_retractPause);
		}
		else if (define.IsDamageType(DamageType.THORA_NORMAL_ATTACK))
		{
			RetractThorn(_smallRetractPause);
		}
	}

	public void ForceGrow()
	{
		CancelInvoke("GrowThorn");
		_currentGrowRate = _growRate;
		_isIdling = false;
	}
}

using System;
using UnityEngine;

/// <summary>
/// Runs one character's behaviours: those in its subtree, highest priority first in component
/// order. Plays the running behaviour's clip and hands it the animator's callbacks.
/// </summary>
public class BehaviourManager : MonoBehaviour
{
	public delegate void BehaviourChangedHandler(BaseBehaviour newBehaviour);

	public delegate void BehaviourEventHandler(BehaviourEventType behaviourEvent);

	public event BehaviourChangedHandler BehaviourChanged;

	public event BehaviourEventHandler BehaviourEvent;

	public BaseBehaviour _lastBehaviour;

	private BaseBehaviour _current;

	private tk2dSpriteAnimator _animator;

	private string _playedAnimation;

	// A character that has not moved yet faces down, as a level start point does by default.
	public Vector2 lastActiveDirection { get; set; } = new Vector2(0f, -1f);

	public Vector2 behaviourTarget { get; set; }

	public PhysicsManager physicsManager { get; private set; }

	private void Awake()
	{
		Rigidbody2D body = GetComponentInParent<Rigidbody2D>();
		physicsManager = body.GetComponent<PhysicsManager>();
		if (physicsManager == null)
		{
			physicsManager = body.gameObject.AddComponent<PhysicsManager>();
		}
		_animator = body.GetComponentInChildren<tk2dSpriteAnimator>();
	}

	private void OnEnable()
	{
		if (_animator != null)
		{
			_animator.AnimationCompleted += AnimationCompleted;
			_animator.AnimationEventTriggered += AnimationEventTriggered;
		}
	}

	private void OnDisable()
	{
		if (_animator != null)
		{
			_animator.AnimationCompleted -= AnimationCompleted;
			_animator.AnimationEventTriggered -= AnimationEventTriggered;
		}
	}

	private void Update()
	{
		BaseBehaviour[] behaviours = GetComponentsInChildren<BaseBehaviour>();
		BaseBehaviour next = null;
		// A running behaviour whose object or component was switched off is let go.
		if (_current != null && (!_current.enabled || Array.IndexOf(behaviours, _current) < 0))
		{
			_current.Interrupt();
		}
		foreach (BaseBehaviour behaviour in behaviours)
		{
			// Every enabled behaviour is asked every frame, as some count time inside CanExecute.
			if (behaviour.enabled && behaviour.CanExecute() && next == null)
			{
				next = behaviour;
			}
		}
		// A higher behaviour takes over only from one that allows interruption.
		if (next != null && next != _current && (_current == null || Array.IndexOf(behaviours, next) < Array.IndexOf(behaviours, _current) && _current.CanBeInterrupted()))
		{
			if (_current != null)
			{
				_current.Interrupt();
			}
			// The new behaviour starts from the character's facing.
			_current = next;
			_lastBehaviour = next;
			next.LastActiveDirection = lastActiveDirection;
			next.Initiate();
			if (BehaviourChanged != null)
			{
				BehaviourChanged(next);
			}
			PlayAnimation(next._animationName);
		}
		if (_current != null)
		{
			_current.Execute();
		}
		UpdateState();
	}

	/// <summary>
	/// Follows the facing of the running or last behaviour, and plays its clip when the name changed.
	/// </summary>
	private void UpdateState()
	{
		if (_lastBehaviour != null)
		{
			lastActiveDirection = _lastBehaviour.LastActiveDirection;
		}
		if (_current != null && _current._animationName != _playedAnimation)
		{
			PlayAnimation(_current._animationName);
		}
	}

	private void AnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		if (_current != null)
		{
			_current.OnAnimationComplete();
			UpdateState();
		}
	}

	private void AnimationEventTriggered(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip, int frame)
	{
		// The frame's eventInfo is "Name" or "Name:argument": "SpeedModifier:1.5" gives the name
		// "SpeedModifier" and the argument "1.5"; without a ':' the argument is empty.
		string info = clip.frames[frame].eventInfo;
		int colon = info.IndexOf(':');
		if (_current != null)
		{
			_current.OnAnimationEvent(colon < 0 ? info : info.Substring(0, colon), colon < 0 ? string.Empty : info.Substring(colon + 1));
			UpdateState();
		}
	}

	internal void PlayAnimation(string animationName)
	{
		_playedAnimation = animationName;
		if (_animator != null && !string.IsNullOrEmpty(animationName))
		{
			_animator.Play(animationName);
		}
	}

	internal void RaiseBehaviourEvent(BehaviourEventType type)
	{
		if (BehaviourEvent != null)
		{
			BehaviourEvent(type);
		}
	}

	internal void BehaviourTerminated(BaseBehaviour behaviour)
	{
		if (behaviour == _current)
		{
			_current = null;
			if (BehaviourChanged != null)
			{
				BehaviourChanged(null);
			}
		}
	}
}

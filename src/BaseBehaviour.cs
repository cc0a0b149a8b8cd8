using System;
using UnityEngine;

/// <summary>
/// One thing a character can do. The character's BehaviourManager picks when it runs and drives it
/// through Initiate, Execute and Terminate or Interrupt; subclasses fill in the *Internal hooks.
/// </summary>
public class BaseBehaviour : MonoBehaviour
{
	public string _animationName;

	protected Vector2 _direction;

	protected Vector2 _lastActiveDirection;

	protected Rigidbody2D _rigidbody;

	protected BehaviourManager _manager;

	protected tk2dSpriteAnimator _animator;

	protected tk2dSprite _sprite;

	protected bool _isExecuting;

	public Vector2 LastActiveDirection
	{
		get { return _lastActiveDirection; }
		set { _lastActiveDirection = value; }
	}

	protected virtual void Awake()
	{
		// The character's parts are found from its Rigidbody2D root; _animationName is left as set.
		_rigidbody = GetComponentInParent<Rigidbody2D>();
		_manager = GetComponentInParent<BehaviourManager>();
		_animator = _rigidbody.GetComponentInChildren<tk2dSpriteAnimator>();
		_sprite = _rigidbody.GetComponentInChildren<tk2dSprite>();
	}

	protected virtual void OnEnable()
	{
	}

	protected virtual void OnDisable()
	{
	}

	public void Initiate()
	{
		_isExecuting = true;
		InitiateInternal();
	}

	public void Execute()
	{
		if (_isExecuting)
		{
			ExecuteInternal();
		}
	}

	/// <summary>
	/// Ends the run; later calls do nothing until the next start, so TerminateInternal runs once per
	/// InitiateInternal. Parameterless, as it is also invoked by name.
	/// </summary>
	public void Terminate()
	{
		if (_isExecuting)
		{
			_isExecuting = false;
			TerminateInternal();
			_manager.BehaviourTerminated(this);
		}
	}

	/// <summary>
	/// Called by the manager when a higher behaviour takes over; it ends in Terminate.
	/// </summary>
	public void Interrupt()
	{
		if (_isExecuting)
		{
			InterruptInternal();
			Terminate();
		}
	}

	protected virtual void InitiateInternal()
	{
	}

	protected virtual void ExecuteInternal()
	{
	}

	protected virtual void TerminateInternal()
	{
	}

	protected virtual void InterruptInternal()
	{
	}

	/// <summary>
	/// The running clip has ended; by default that ends the behaviour.
	/// </summary>
	protected virtual void AnimationComplete()
	{
		Terminate();
	}

	protected virtual void EventTriggered(string eventName, string eventArg)
	{
	}

	public virtual bool CanExecute()
	{
		return true;
	}

	public virtual bool CanBeInterrupted()
	{
		return true;
	}

	public virtual bool CanTurn()
	{
		return true;
	}

	/// <summary>
	/// Plays _animationName at once instead of at the manager's next update.
	/// </summary>
	protected void UpdateAnimation()
	{
		_manager.PlayAnimation(_animationName);
	}

	protected void TriggerBehaviourEvent(BehaviourEventType type)
	{
		_manager.RaiseBehaviourEvent(type);
	}

	protected void ChangeDirectionToDown()
	{
		_direction = new Vector2(0f, -1f);
		_lastActiveDirection = _direction;
	}

	internal void OnAnimationComplete()
	{
		AnimationComplete();
	}

	internal void OnAnimationEvent(string eventName, string eventArg)
	{
		// An event named after a BehaviourEventType member is also raised on the manager, as the
		// boss clips raise JOTUN_SWARM.
		if (Enum.IsDefined(typeof(BehaviourEventType), eventName))
		{
			TriggerBehaviourEvent((BehaviourEventType)Enum.Parse(typeof(BehaviourEventType), eventName));
		}
		EventTriggered(eventName, eventArg);
	}
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sometimes multiple collider need to affect a single entity
/// we can't parent multiple colliders to that parent object without introducing gameplay bugs
/// In those cases, we can use one or more object of this class to relay collisions event
/// to the base one that need it
/// </summary>
public class RelayTriggerToBaseOnCollide : MonoBehaviour {
	public GameObject _relayTarget;
	/// <summary>
	/// Filled from the relay target whenever relayTarget is assigned; stays null until then, and
	/// stay or exit events only read it once a target is set.
	/// </summary>
	BaseOnCollide[] _onCollides;
	/// <summary>
	/// Enters that arrive before Start or before a target exists are queued here and replayed once
	/// a target is assigned.
	/// </summary>
	List<Collider2D> _delayedCollision = new List<Collider2D>();
	bool _isStarted;

	private void Start()
	{
		_isStarted = true;
		if (_relayTarget != null)
		{
			relayTarget = _relayTarget;
		}
	}

	private void OnDestroy()
	{
		_delayedCollision.Clear();
		_onCollides = null;
	}

	protected virtual void OnTriggerEnter2D(Collider2D other)
	{
		// An enter that arrives before Start has run is queued even when a target is already set;
		// Start replays it by reassigning the target.
		if (_relayTarget == null || !_isStarted)
		{
			_delayedCollision.Add(other);
			return;
		}
		foreach (BaseOnCollide onCollide in _onCollides)
		{
			onCollide.RelayedOnTriggerEnter2D(other, GetComponent<Collider2D>());
		}
	}

	protected virtual void OnTriggerStay2D(Collider2D other)
	{
		if (_relayTarget != null)
		{
			foreach (BaseOnCollide onCollide in _onCollides)
			{
				onCollide.RelayedOnTriggerStay2D(other, GetComponent<Collider2D>());
			}
		}
	}

	protected virtual void OnTriggerExit2D(Collider2D other)
	{
		if (_relayTarget != null)
		{
			foreach (BaseOnCollide onCollide in _onCollides)
			{
				onCollide.RelayedOnTriggerExit2D(other, GetComponent<Collider2D>());
			}
		}
	}


	public GameObject relayTarget
	{
		get
		{
			return _relayTarget;
		}
		set
		{
			_relayTarget = value;
			// Every BaseOnCollide on the target receives the relayed events, not just the first
			// one found.
			_onCollides = _relayTarget.GetComponents<BaseOnCollide>();
			foreach (Collider2D col in _delayedCollision)
			{
				// Replays queued enters now that a target exists, and the queue is cleared
				// afterwards so nothing is relayed twice.
				OnTriggerEnter2D(col);
			}
			_delayedCollision.Clear();
		}
	}
}

/*
 * Shows a swarm object for a fixed time when the first Jotun's behaviour manager reports a swarm
 * event; it subscribes only if such a Jotun exists.
 */
using UnityEngine;

public class SwarmToggle : MonoBehaviour 
{
	public GameObject _swarmObject;
	public Pawn _pawn;
	public float _swarmDuration = 7.0f;

	private BehaviourManager _jotunBehaviourManager;

	private void OnEnable()
	{
		if (JotunUtil.JotunObjects.Length > 0)
		{
			_jotunBehaviourManager = JotunUtil.JotunObjects[0].GetComponentInChildren<BehaviourManager>();
			_jotunBehaviourManager.BehaviourEvent += BehaviourEvent;
		}
	}

	private void OnDisable()
	{
		if (JotunUtil.JotunObjects.Length > 0)
		{
			_jotunBehaviourManager.BehaviourEvent -= BehaviourEvent;
		}
		// Cancelling the pending SwarmEnd leaves the swarm object in whatever state it had when
		// disabled.
		this.CancelInvoke();
	}

	private void BehaviourEvent(BehaviourEventType type)
	{
		// A dead boss starts no new swarm. Each JOTUN_SWARM event schedules its own SwarmEnd after
		// _swarmDuration seconds.
		if (type == BehaviourEventType.JOTUN_SWARM && _pawn.health > 0.0f)
		{
			_swarmObject.SetActive(true);
			Invoke("SwarmEnd", _swarmDuration);
		}
	}

	private void SwarmEnd()
	{
		_swarmObject.SetActive(false);
	}
} 

/*
 * At Start, finds the Pawn under the target's object and subscribes to its health changes; once
 * health is zero or below, every listed object is deactivated, and OnDestroy unsubscribes.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Disable a list of objects when target pawn die
/// </summary>
public class DisableOnPawnDeath : MonoBehaviour {
	public ObjectTarget _target;
	public List<GameObject> _objects;

	private Pawn _pawn;

	private void Start()
	{
		if (_target != null)
		{
			_pawn = _target.GetTarget().GetComponentInChildren<Pawn>();
			if(_pawn!=null)
			{
				_pawn.HealthChanged += new Pawn.HealthChangedHandler(HealthChanged);
			}
		}
	}

	private void OnDestroy()
	{
		if (_pawn != null)
		{
			_pawn.HealthChanged -= new Pawn.HealthChangedHandler(HealthChanged);
		}
		_objects.Clear();
	}

	void HealthChanged(float healthChange, float newHealth)
	{
		// Reads the pawn's own health field rather than newHealth, and runs again on each later
		// change while health stays at or below zero.
		if (_pawn.health <= 0)
		{
			foreach (GameObject obj in _objects)
			{
				obj.SetActive(false);
			}
		}
	}

}

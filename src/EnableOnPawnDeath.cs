/*
 * At Start, finds the Pawn under the target's object and subscribes to its health changes; while
 * health is zero or below, each change activates every listed object still present.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Enable a list of objects when target pawn die
/// </summary>
public class EnableOnPawnDeath : MonoBehaviour {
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
		if (_pawn.health <= 0)
		{
			foreach (GameObject obj in _objects)
			{
				// Destroyed or empty entries are skipped, so one missing object doesn't stop the
				// rest.
				if (obj != null)
				{
					obj.SetActive(true);
				}
			}
		}
	}

}

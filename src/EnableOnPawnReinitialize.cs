/*
 * At Start, finds the Pawn under the target's object and listens for its Reinitialize event,
 * activating every listed object each time it fires; OnDestroy unsubscribes and clears the list.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Enable a list of objects when the target pawn reinitialize
/// </summary>
public class EnableOnPawnReinitialize : MonoBehaviour {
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
				_pawn.Reinitialize += new Pawn.ReinitializedHandler(Reinitialize);
			}
		}
	}

	private void OnDestroy()
	{
		if (_pawn != null)
		{
			_pawn.Reinitialize -= new Pawn.ReinitializedHandler(Reinitialize);
		}
		_objects.Clear();
	}

	void Reinitialize()
	{
		foreach (GameObject obj in _objects)
		{
			obj.SetActive(true);
		}
	}

}

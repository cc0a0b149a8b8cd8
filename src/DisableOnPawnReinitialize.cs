/*
 * At Start, finds the Pawn under the target's object and subscribes to its Reinitialize event;
 * each time it fires, every listed object is deactivated.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Disable a list of objects when the target pawn reinitialize
/// </summary>
public class DisableOnPawnReinitialize : MonoBehaviour {
	public ObjectTarget _target;
	public List<GameObject> _objects;

	private Pawn _pawn;

	private void Start()
	{
		if (_target != null)
		{
			// If no Pawn is found, no handler is attached and this component does nothing.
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
			obj.SetActive(false);
		}
	}

}

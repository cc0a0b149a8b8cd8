using UnityEngine;

/// <summary>
/// Holds the objective locations of a level, in order; the active one is the first whose object is
/// on, as each objective's object is turned off once it is done.
/// </summary>
public class TargetLocationsManager : MonoBehaviour
{
	public GameObject[] _targetLocations = new GameObject[0];

	public Vector2 GetActiveTargetLocation()
	{
		foreach (GameObject location in _targetLocations)
		{
			if (location != null && location.activeInHierarchy)
			{
				return location.transform.position;
			}
		}
		// With every objective done, the manager's own position stands for the last one.
		return transform.position;
	}
}

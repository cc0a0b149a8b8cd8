using UnityEngine;

/// <summary>
/// Points at the objects set in the inspector and hands out a live one, or the one closest to a
/// requester.
/// </summary>
public class ObjectTarget : MonoBehaviour
{
	public GameObject[] _targets;

	public virtual GameObject GetTarget()
	{
		// The first target not yet destroyed; null only once all are gone.
		foreach (GameObject target in _targets)
		{
			if (target != null)
			{
				return target;
			}
		}
		return null;
	}

	public virtual GameObject GetClosestTarget(Transform requestSource, float maxDistance)
	{
		// The closest live target lies within maxDistance whenever any does. When none does it is
		// still returned: no caller null-checks the result, and the ranged ones (FollowBehaviour,
		// EvadeBehaviour) measure the distance themselves, as PlayerTarget falls back to the player.
		GameObject foundObject = null;
		float closestDistance = float.MaxValue;
		foreach (GameObject target in _targets)
		{
			if (target == null)
			{
				continue;
			}
			float distance = (target.transform.position - requestSource.position).sqrMagnitude;
			if (foundObject == null || distance < closestDistance)
			{
				closestDistance = distance;
				foundObject = target;
			}
		}
		return foundObject;
	}

	public GameObject GetClosestTarget(Transform requestSource)
	{
		return GetClosestTarget(requestSource, float.MaxValue);
	}
}

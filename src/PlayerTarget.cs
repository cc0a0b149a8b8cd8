/*
 * Targets the player, or, when decoys exist, the decoys registered in the shared static list
 * instead.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerTarget : ObjectTarget 
{
	public static List<GameObject> _playerDecoys = new List<GameObject>();

	#region Accessors
	public override GameObject GetTarget()
	{
		if (_playerDecoys.Count == 0)
		{
			return JotunUtil.PlayerObject;
		}
		// The int Random.Range excludes Count, so any decoy can be chosen.
		return _playerDecoys[Random.Range(0, _playerDecoys.Count)];
	}

	public override GameObject GetClosestTarget(Transform requestSource, float maxDistance)
	{
		if (_playerDecoys.Count == 0)
		{
			return JotunUtil.PlayerObject;
		}
		GameObject foundObject = null;
		float maxDistanceSq = (maxDistance * maxDistance);
		float closestDistance = float.MaxValue;
		foreach (var playerDecoy in _playerDecoys)
		{
			float distance = (playerDecoy.transform.position - requestSource.position).sqrMagnitude;
			// Squared distances avoid square roots. With maxDistance 5, a decoy 6 units away (36
			// against 25) is skipped, and if no decoy qualifies the player is returned without a
			// distance check.
			if (distance < closestDistance && distance < maxDistanceSq)
			{
				closestDistance = distance;
				foundObject = playerDecoy;
			}
		}

		return foundObject != null ? foundObject : JotunUtil.PlayerObject;
	}


	#endregion
}

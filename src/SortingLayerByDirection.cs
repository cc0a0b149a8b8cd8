/*
 * Each late update picks the pair whose direction best matches the last active direction. When
 * that pair changes, it switches the renderer's sorting layer and swaps in that pair's z offset.
 */
using UnityEngine;

public class SortingLayerByDirection : MonoBehaviour
{
	[System.Serializable]
	public struct DirectionLayerPair
	{
		public Vector2 direction;
		public string layer;
        public float zLocalPosition;
	}

	public BehaviourManager	_directionObject;
	public DirectionLayerPair[] _directionLayerPairs;

	private DirectionLayerPair	_lastUsedSettings;

	void LateUpdate()
	{
		DirectionLayerPair usedDirection = _directionLayerPairs[0];

		float closestMatch = float.NegativeInfinity;
		foreach (DirectionLayerPair pair in _directionLayerPairs)
		{
			float directionMatch = Vector2.Dot(pair.direction, _directionObject.lastActiveDirection);
			// The strictly greater test keeps the first pair on ties; the array must hold at least
			// one entry.
			if (directionMatch > closestMatch)
			{
				usedDirection = pair;
				closestMatch = directionMatch;
			}
		}

		if(usedDirection.direction != _lastUsedSettings.direction)
		{
			GetComponent<Renderer>().sortingLayerName = usedDirection.layer;
            // The old offset is removed and the new one added: z 0.1 with old offset 0.2 and new
            // offset 0.5 gives 0.4.
            float newLocalPosZ = transform.localPosition.z - _lastUsedSettings.zLocalPosition + usedDirection.zLocalPosition;
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, newLocalPosZ);
			_lastUsedSettings = usedDirection;
		}
	}
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A box of _size centred on this object that the camera is kept in, and a multiplier on the
/// camera's follow speed. The active bounds are the ones enabled last among those still enabled:
/// an arena's bounds take over while they are on (with DisablePlayerDynamicCameraBounds turning
/// the player's own bounds off meanwhile), and the player's rule again once they are back on.
/// </summary>
public class CameraBounds : MonoBehaviour
{
	private static List<CameraBounds> _enabledBounds = new List<CameraBounds>();

	public Vector2 _size = new Vector2(4f, 4f);
	protected float _cameraSpeedModifier = 1f;

	/// <summary>
	/// The active bounds, or null when none is enabled.
	/// </summary>
	internal static CameraBounds Active
	{
		get
		{
			_enabledBounds.RemoveAll(b => b == null);
			return _enabledBounds.Count > 0 ? _enabledBounds[_enabledBounds.Count - 1] : null;
		}
	}

	internal float SpeedModifier
	{
		get { return _cameraSpeedModifier; }
	}

	internal Vector2 Clamp(Vector2 position)
	{
		Vector2 center = transform.position;
		Vector2 half = _size * 0.5f;
		return new Vector2(Mathf.Clamp(position.x, center.x - half.x, center.x + half.x), Mathf.Clamp(position.y, center.y - half.y, center.y + half.y));
	}

	private void OnEnable()
	{
		_enabledBounds.Remove(this);
		_enabledBounds.Add(this);
	}

	private void OnDisable()
	{
		_enabledBounds.Remove(this);
	}
}

using UnityEngine;

/// <summary>
/// Moves its object (the camera rig) toward the target at _speed times the active bounds' speed
/// modifier, kept inside those bounds; its depth is left as is.
/// </summary>
public class CameraController : MonoBehaviour
{
	/// <summary>
	/// The player when left empty.
	/// </summary>
	public Transform _target;
	public float _speed = 5f;

	/// <summary>
	/// Late, so the camera follows where the target ended up this frame.
	/// </summary>
	private void LateUpdate()
	{
		UpdateCamera(false);
	}

	/// <summary>
	/// With snap, the camera jumps to the target at once, as after the player is placed at a spawn.
	/// </summary>
	public void UpdateCamera(bool snap)
	{
		Transform target = _target;
		if (target == null && JotunUtil.PlayerObject != null)
		{
			target = JotunUtil.PlayerObject.transform;
		}
		if (target == null)
		{
			return;
		}
		CameraBounds bounds = CameraBounds.Active;
		float speed = _speed * (bounds != null ? bounds.SpeedModifier : 1f);
		Vector2 position = snap ? (Vector2)target.position : (Vector2)Vector3.MoveTowards((Vector2)transform.position, (Vector2)target.position, speed * Time.deltaTime);
		if (bounds != null)
		{
			position = bounds.Clamp(position);
		}
		transform.position = new Vector3(position.x, position.y, transform.position.z);
	}
}

/*
 * Once enabled, deactivates _target after _timeBeforeDisable seconds, or this object if _target is
 * null; Reset defaults the target to this object, and disabling cancels the wait.
 */
using UnityEngine;

/// <summary>
/// Disable target gameobject after specified delay
/// </summary>
public class DelayedTargetDisable : MonoBehaviour
{
	public GameObject _target;
	public float _timeBeforeDisable = 5.0f;

	void Reset()
	{
		_target = gameObject;
	}

	void OnEnable()
	{
		Invoke("DisableSelf", _timeBeforeDisable);
	}

	void OnDestroy()
	{
		CancelInvoke();
	}

	void OnDisable()
	{
		CancelInvoke();
	}

	void DisableSelf()
	{
		if (_target == null)
		{
			gameObject.SetActive(false);
			return;
		}
		_target.SetActive(false);
	}
}

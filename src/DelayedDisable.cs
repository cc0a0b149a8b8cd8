using UnityEngine;

/// <summary>
/// Disable this gameobject after specified delay
/// </summary>
public class DelayedDisable : MonoBehaviour
{
	public float _timeBeforeDisable = 5.0f;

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
		// Cancelling here means re-enabling starts the full delay again instead of continuing an
		// old timer.
		CancelInvoke();
	}

	void DisableSelf()
	{
		gameObject.SetActive(false);
	}
}

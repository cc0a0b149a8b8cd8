using UnityEngine;

/// <summary>
/// Destroy this gameobject after specified delay
/// </summary>
public class DelayedDestroy : MonoBehaviour
{
	public float _timeBeforeDestroy=5.0f;

	void OnEnable()
	{
		// The timer starts each time the object is enabled. It is not cancelled on disable, so it
		// can still fire while the object is inactive.
		Invoke("DestroySelf", _timeBeforeDestroy);
	}

	void OnDestroy()
	{
		CancelInvoke();
	}

	void DestroySelf()
	{
        Destroy(gameObject);
	}
}

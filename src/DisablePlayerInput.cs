using UnityEngine;

/// <summary>
/// Disable player input while this gameObject is active
/// </summary>
public class DisablePlayerInput : MonoBehaviour {
	void OnEnable()
	{
		// Input stays off only while this object is active; OnDisable turns it back on.
		JotunUtil.Input.SetEnabled(false);
	}

	void OnDisable()
	{
		JotunUtil.Input.SetEnabled(true);
	}
}

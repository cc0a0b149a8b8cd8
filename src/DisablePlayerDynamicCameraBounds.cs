/*
 * Hides the player's dynamic camera bounds object while this component is enabled.
 */
using UnityEngine;

public class DisablePlayerDynamicCameraBounds : MonoBehaviour {

	void OnEnable()
	{
		JotunUtil.PlayerDynamicCameraBounds.SetActive(false);
	}

	void OnDisable()
	{
		JotunUtil.PlayerDynamicCameraBounds.SetActive(true);
	}
}

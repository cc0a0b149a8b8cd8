/*
 * Follows like FollowBehaviour but terminates a running execution when the component is disabled.
 */
using UnityEngine;

public class SwarmBehaviour : FollowBehaviour {
	protected override void OnDisable() {
		if (this._isExecuting) {
			Terminate();
		}
		base.OnDisable();
	}
}

/*
 * Moves toward the closest target of _followObject plus _targetOffset at _moveSpeed units per
 * second, and snaps onto the target without the offset whenever enabled.
 */
using UnityEngine;

public class FollowObjectMovement : MonoBehaviour {
    public ObjectTarget _followObject;
    public Vector2 _targetOffset;
    public float _moveSpeed = 5.0f;

    void Update () {
        Vector2 newTargetPos = _followObject.GetClosestTarget(transform).transform.position;
        newTargetPos += _targetOffset;
        Vector2 targetMoveVector = newTargetPos - (Vector2)transform.position;
        // The step fraction is capped at 1 so a move never passes the target.
        transform.position += (Vector3)targetMoveVector * Mathf.Min(_moveSpeed * Time.deltaTime / targetMoveVector.magnitude, 1);
    }

    void OnEnable () {
        transform.position = _followObject.GetClosestTarget(transform).transform.position;
    }
}

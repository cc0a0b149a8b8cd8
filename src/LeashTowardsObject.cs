/*
 * Drifts toward the point _leashDistance from its start position, in the direction of the closest
 * followed Rigidbody2D. It moves at _speed units per second, slowing to the remaining distance per
 * second once closer than _speed, and z is left unchanged.
 */
using UnityEngine;

public class LeashTowardsObject : MonoBehaviour {
    public ObjectTarget _followObject;

    private Vector2 _initialPosition;
    public float _leashDistance = 2.0f;
    public float _speed = 1.0f;

    void Start() {
        _initialPosition = transform.position;
    }

    void Update () {
        Rigidbody2D follow = _followObject.GetClosestTarget(transform).GetComponent<Rigidbody2D>();
        Vector2 pos = _initialPosition + (follow.position - _initialPosition).normalized * _leashDistance;
        
        Vector3 finalPos = pos;
        finalPos -= transform.position;
        finalPos.z = 0.0f;

        transform.position += finalPos.normalized * Time.deltaTime * Mathf.Min(finalPos.magnitude, _speed);
    }
}

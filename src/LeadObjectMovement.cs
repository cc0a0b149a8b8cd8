/*
 * Moves toward a point _leadDistance ahead of the closest followed Rigidbody2D, along its
 * velocity. The speed is _adjustSpeedMove while the body moves, zero after it stops, and
 * _adjustSpeedStop once it has stood still longer than _stopSpeedTriggerTime.
 */
using UnityEngine;

public class LeadObjectMovement : MonoBehaviour {
    public ObjectTarget _followObject;
    public bool _initializeFirstOnEnable;
    public float _leadDistance = 2.0f;
    public float _adjustSpeedMove = 1.0f;
    public float _adjustSpeedStop = 0.25f;
    public float _stopSpeedTriggerTime = 5.0f;
    private float _stopSpeedTimer;
    private bool _isStarted;

    void Start() {
        if (!_initializeFirstOnEnable) {
            Initialize();
        }
    }

    private void Initialize() {
        Rigidbody2D follow = _followObject.GetClosestTarget(transform).GetComponent<Rigidbody2D>();
        transform.position = follow.transform.position;
        _stopSpeedTimer = 0.0f;
        _isStarted = true;
    }

    void Update () {
        Rigidbody2D follow = _followObject.GetClosestTarget(transform).GetComponent<Rigidbody2D>();

        float speed = 0.0f;
        if (follow.velocity.sqrMagnitude > 0.0f) {
            speed = _adjustSpeedMove;
            _stopSpeedTimer = 0.0f;
        }
        else {
            _stopSpeedTimer += Time.deltaTime;
            if (_stopSpeedTimer > _stopSpeedTriggerTime) {
                speed = _adjustSpeedStop;
            }
        }

        // A still body has zero velocity, and its normalized vector is zero, so the target is the
        // body's own position.
        Vector2 newTargetPos = follow.position + follow.velocity.normalized * _leadDistance;
        Vector2 targetMoveVector = newTargetPos - (Vector2)transform.position;
        // Capping the fraction at 1 keeps a step from passing the target.
        transform.position += (Vector3)targetMoveVector * Mathf.Min(Mathf.Abs(speed) * Time.deltaTime / targetMoveVector.magnitude, 1.0f);
    }

    protected virtual void OnEnable() {
        // OnEnable runs before Start, so without the flag the first enable does nothing and Start
        // initializes; later enables snap again.
        if (_isStarted || _initializeFirstOnEnable) {
            Initialize();
        }
    }
}

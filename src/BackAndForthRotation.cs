/*
 * Swings an object back and forth about _rotationAxis, centred on the pose it has when enabled.
 * OnEnable randomises the swing angle and speed per object and records the two end rotations.
 * Update ping-pongs an ever-growing phase between those ends, optionally eased by SmoothStep.
 */
using UnityEngine;

public class BackAndForthRotation : MonoBehaviour 
{
    public float _rotationSpeed = 0.5f;
    public float _randomRotationSpeed = 0.1f;

    public float _rotationAngle = 10.0f;
    public float _randomRotationAngle = 1.0f;

    public bool _useSmoothstep = true;

    public bool _startAtRandomRotation = true;

    public Vector3 _rotationAxis = Vector3.forward;

    private Quaternion _maxRotation;
    private Quaternion _minRotation;

    private float _lerpValue;
    private float _usedSpeed;

    void OnEnable()
    {
        float usedAngle = _rotationAngle + (Random.value * _randomRotationAngle);
        _usedSpeed = _rotationSpeed + (Random.value * _randomRotationSpeed);

        // Rotating by +angle and then by -2*angle leaves the start pose exactly midway; for
        // example, an angle of 10 records +10 and -10 degrees.
        transform.Rotate(_rotationAxis, usedAngle);
        _maxRotation = transform.rotation;
        transform.Rotate(_rotationAxis, -2.0f * usedAngle);
        _minRotation = transform.rotation;

        _lerpValue = _startAtRandomRotation ? Random.value : 0.5f;
    }

    void Update()
    {
        float usedValue = Mathf.PingPong(_lerpValue, 1.0f);
        if(_useSmoothstep)
        {
            usedValue = Mathf.SmoothStep(0.0f, 1.0f, usedValue);
        }
        transform.rotation = Quaternion.Slerp(_minRotation, _maxRotation, usedValue);

        _lerpValue += Time.deltaTime * _usedSpeed;
    }
}

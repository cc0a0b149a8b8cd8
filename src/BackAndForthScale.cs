/*
 * Pulses localScale between _minScale and _maxScale with randomised ping-pong timing, and a start
 * phase of 0.5 begins halfway between them.
 */
using UnityEngine;

public class BackAndForthScale : MonoBehaviour 
{
    public float _scaleSpeed = 0.5f;
    public float _randomScaleSpeed = 0.1f;

    public bool _useSmoothstep = true;

    public bool _startAtRandomScale = true;

    public Vector3 _maxScale = Vector3.one;
    public Vector3 _minScale = Vector3.one;

    private float _lerpValue;
    private float _usedSpeed;

    void OnEnable()
    {
        _usedSpeed = _scaleSpeed + (Random.value * _randomScaleSpeed);

        _lerpValue = _startAtRandomScale ? Random.value : 0.5f;
    }

    void Update()
    {
        float usedValue = Mathf.PingPong(_lerpValue, 1.0f);
        if(_useSmoothstep)
        {
            usedValue = Mathf.SmoothStep(0.0f, 1.0f, usedValue);
        }
        transform.localScale = Vector3.Lerp(_minScale, _maxScale, usedValue);

        // With speed 0.5 the phase goes from 0 to 1 in two seconds, so one full min-to-max-to-min
        // cycle takes four seconds.
        _lerpValue += Time.deltaTime * _usedSpeed;
    }
}

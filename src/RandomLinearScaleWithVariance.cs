/*
 * On each enable, picks a uniform scale between _minScale and _maxScale, then stretches x and y
 * separately by up to plus or minus their variance; z is kept.
 */
using UnityEngine;

public class RandomLinearScaleWithVariance : MonoBehaviour 
{
    public float _minScale;
    public float _maxScale;
    public float _varianceX;
    public float _varianceY;

    void OnEnable()
    {
        Vector2 scale = Vector2.one * Mathf.Lerp(_minScale, _maxScale, Random.value);
        float varianceScaleX = 1f + Mathf.Lerp(-_varianceX, _varianceX, Random.value);
        float varianceScaleY = 1f + Mathf.Lerp(-_varianceY, _varianceY, Random.value);

        transform.localScale = new Vector3(scale.x *varianceScaleX, scale.y * varianceScaleY, transform.localScale.z);
    }
}

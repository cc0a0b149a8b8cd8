/*
 * On enable, sets a random x/y scale between the min and max vectors, reusing x for y when aspect
 * is kept, and forces z to 1. It also flips the first tk2dSprite found in itself or its children
 * with even odds.
 */
using UnityEngine;


public class RandomSpriteFlipAndScale : MonoBehaviour 
{
    public bool _keepAspectRatio = false;
    public bool _randomFlip = true;

    public Vector2 _minScale = Vector2.one;
    public Vector2 _maxScale = Vector2.one;

    void OnEnable()
    {
        tk2dSprite sprite = GetComponentInChildren<tk2dSprite>();

        float x = Mathf.Lerp(_minScale.x, _maxScale.x, Random.value);
        float y = _keepAspectRatio ? x : Mathf.Lerp(_minScale.y, _maxScale.y, Random.value);
        transform.localScale = new Vector3(x, y, 1.0f);

        if (_randomFlip && sprite != null)
        {
            sprite.FlipX = 0.5 <= Random.value;
        }
    }
}

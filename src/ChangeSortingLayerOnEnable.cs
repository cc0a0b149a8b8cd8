/*
 * Moves the sprite's renderer onto a named sorting layer while this component is enabled, and
 * restores the layer ID it had before on disable.
 */
using UnityEngine;

public class ChangeSortingLayerOnEnable : MonoBehaviour 
{
    public tk2dSprite _sprite;
    public string _sortingLayerName;

    private int _previousLayer;

    void OnEnable()
    {
        _previousLayer = _sprite.CachedRenderer.sortingLayerID;
        _sprite.CachedRenderer.sortingLayerName = _sortingLayerName;
    }

    void OnDisable()
    {
        _sprite.CachedRenderer.sortingLayerID = _previousLayer;
    }
}

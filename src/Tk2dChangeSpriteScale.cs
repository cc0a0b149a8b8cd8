/*
 * Applies a fixed scale to a sprite on enable. If the x or y scale is zero, the sprite's renderer
 * is switched off 0.01 s later.
 */
using UnityEngine;

public class Tk2dChangeSpriteScale : MonoBehaviour
{
	public tk2dSprite _sprite;
	public Vector3 _scale;

	private void
	OnEnable()
	{
		_sprite.scale = _scale;
		if (_scale.x == 0f || _scale.y == 0f)
		{
			Invoke("DisableRenderer", 0.01f);
		}
	}

	private void
	DisableRenderer()
	{
		_sprite.CachedRenderer.enabled = false;
	}
}

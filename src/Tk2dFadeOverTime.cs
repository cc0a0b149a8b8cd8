/*
 * Fades this object's sprite alpha to _finalAlpha times its starting alpha over _fadeTime seconds,
 * then disables itself. It also disables any Tk2dColorManager on the sprite, which would otherwise
 * ease the color back toward the base color.
 */
using UnityEngine;

public class Tk2dFadeOverTime : MonoBehaviour
{
	public float _fadeTime = 5f;
	public float _finalAlpha;
	private tk2dSprite _sprite;
	private Color _initialColor;
	private Color _finalColor;
	private float _fadeTimer;

	private void
	Start()
	{
		_sprite = GetComponent<tk2dSprite>();
		_initialColor = (_finalColor = _sprite.color);
		// The final alpha is relative: a start alpha of 0.8 with _finalAlpha 0.5 ends at 0.4.
		_finalColor.a = _finalAlpha * _initialColor.a;
	}

	private void
	Update()
	{
		if (_fadeTimer < _fadeTime)
		{
			_sprite.color = Color.Lerp(_initialColor, _finalColor, _fadeTimer / _fadeTime);
			_fadeTimer += Time.deltaTime;
		}
		else
		{
			_sprite.color = _finalColor;
			Tk2dColorManager colorManager = _sprite.GetComponent<Tk2dColorManager>();
			if (colorManager != null)
			{
				colorManager.enabled = false;
			}
			enabled = false;
		}
	}
}

/*
 * Fades a sprite from _startColor to _endColor over _changeTime seconds after Start by counting a
 * timer down. A time of zero sets the end color at once.
 */
using UnityEngine;

public class Tk2dChangeColorOnStart : MonoBehaviour
{
	public tk2dSprite _sprite;
	public Color _startColor;
	public Color _endColor;
	public float _changeTime;
	private float _changeTimer;

	private void
	Start()
	{
		if (_changeTime == 0f)
		{
			_sprite.color = _endColor;
		}
		else
		{
			_changeTimer = _changeTime;
			_sprite.color = Color.Lerp(_endColor, _startColor, _changeTimer / _changeTime);
		}
	}

	private void
	Update()
	{
		if (_changeTimer > 0f)
		{
			_changeTimer -= Time.deltaTime;
			// Clamping lets the last step land exactly on _endColor and stops further updates.
			_changeTimer = Mathf.Max(_changeTimer, 0f);
			_sprite.color = Color.Lerp(_endColor, _startColor, _changeTimer / _changeTime);
		}
	}
}

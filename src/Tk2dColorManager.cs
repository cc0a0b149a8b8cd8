/*
 * Eases a sprite's color toward its base color whenever the two differ, restarting the 0.5 s blend
 * each time the base color changes. Awake disables the component, so other code must enable it,
 * and _sprite must be set before Start. ModifyColor is a virtual hook that returns its input here.
 */
using UnityEngine;

public class Tk2dColorManager : MonoBehaviour
{
	protected const float COLOR_CHANGE_TIME = 0.5f;
	[HideInInspector]
	public tk2dBaseSprite _sprite;
	protected float _changeTimer;
	protected Color _targetColor;

	private void
	Awake()
	{
		enabled = false;
	}

	protected virtual void
	Start()
	{
		_targetColor = _sprite.color;
	}

	public virtual Color
	ModifyColor(Color color)
	{
		return color;
	}

	protected virtual void
	Update()
	{
		if (_sprite.color != _sprite.baseColor)
		{
			if (_targetColor != _sprite.baseColor)
			{
				_changeTimer = 0f;
				_targetColor = _sprite.baseColor;
			}
			_changeTimer += Time.deltaTime;
			// Lerps from the current color, so the approach speeds up and reaches the base color
			// once the timer hits 0.5 s.
			_sprite.color = Color.Lerp(_sprite.color, _sprite.baseColor, _changeTimer / COLOR_CHANGE_TIME);
		}
	}
}

/*
 * Flashes the sprite of the closest target to _flashColor each time this component is enabled,
 * then fades it back to the sprite's base color in LateUpdate. The sprite is looked up once in
 * Awake, so the target must exist by then.
 */
using UnityEngine;

public class ChangeTargetColor : MonoBehaviour
{
	public Color _flashColor;
	public float _animationTime;
	public ObjectTarget _objectTarget;
	private float _animationTimer;
	private tk2dSprite _sprite;

	private void
	Awake()
	{
		_sprite = _objectTarget.GetClosestTarget(transform, float.MaxValue).GetComponentInChildren<tk2dSprite>();
		_animationTimer = _animationTime;
	}

	private void
	OnEnable()
	{
		StartFlash();
	}

	private void
	LateUpdate()
	{
		if (_animationTimer < _animationTime)
		{
			_animationTimer += Time.deltaTime;
			if (GetComponent<Renderer>().enabled)
			{
				// The weight runs from 0 to 1 as the timer grows: at 0.25 s of 0.5 s the color is
				// halfway between flash and base. While the renderer is off, the timer keeps
				// running but the color is left alone.
				_sprite.color = Color.Lerp(_flashColor, _sprite.baseColor, _animationTimer / _animationTime);
			}
		}
		else
		{
			_sprite.color = _sprite.baseColor;
		}
	}

	private void
	StartFlash()
	{
		_sprite.color = _flashColor;
		_animationTimer = 0f;
	}
}

/*
 * Adds _newBaseColor to the sprite while this component is enabled and removes the same color on
 * disable. Reset fills in the sprite from the children.
 */
using UnityEngine;

public class Tk2dChangeBaseColor : MonoBehaviour
{
	public tk2dSprite _sprite;
	public Color _newBaseColor;

	private void
	Reset()
	{
		_sprite = GetComponentInChildren<tk2dSprite>();
	}

	private void
	OnEnable()
	{
		_sprite.AddBaseColor(_newBaseColor);
	}

	private void
	OnDisable()
	{
		_sprite.RemoveBaseColor(_newBaseColor);
	}
}

/*
 * Holds a serialized color and pushes it onto the tk2d sprite on this object whenever the two
 * differ, in edit mode too. Setting the color property is enough to recolor the sprite.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Tk2dAnimationAdapter : MonoBehaviour
{
	[SerializeField]
	private Color _color;
	private tk2dBaseSprite sprite;

	public Color
	color
	{
		get
		{
			return _color;
		}
		set
		{
			_color = value;
		}
	}

	private void
	Start()
	{
		sprite = GetComponent<tk2dBaseSprite>();
		if (sprite != null)
		{
			sprite.color = _color;
		}
	}

	private void
	Update()
	{
		if (sprite != null && sprite.color != _color)
		{
			sprite.color = _color;
		}
	}
}

/*
 * On enable, copies the source sprite's horizontal and vertical flip onto the target sprite once.
 */
using UnityEngine;

public class Tk2dCopySpriteFlip : MonoBehaviour
{
	public tk2dSprite _sourceSprite;
	public tk2dSprite _targetSprite;

	private void
	OnEnable()
	{
		_targetSprite.FlipX = _sourceSprite.FlipX;
		_targetSprite.FlipY = _sourceSprite.FlipY;
	}
}

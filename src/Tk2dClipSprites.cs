/*
 * Clips every tk2dClippedSprite under this object to the world bounds of _cutoffBoundsCollider. It
 * measures how far each sprite's world bounds extend past the box on each side and turns that into
 * clip fractions. The children are re-fetched every LateUpdate, so sprites added or removed at
 * runtime are included.
 */
using UnityEngine;

public class Tk2dClipSprites : MonoBehaviour
{
	public BoxCollider2D _cutoffBoundsCollider;
	private tk2dClippedSprite[] _sprites;

	private void
	LateUpdate()
	{
		_sprites = GetComponentsInChildren<tk2dClippedSprite>();
		foreach (tk2dClippedSprite sprite in _sprites)
		{
			Bounds	untrimmedBounds = sprite.GetUntrimmedBounds();
			untrimmedBounds.center = sprite.transform.TransformPoint(untrimmedBounds.center);
			// Extents are scaled by lossyScale only; rotation is not taken into account.
			untrimmedBounds.extents = new Vector3(untrimmedBounds.extents.x * sprite.transform.lossyScale.x, untrimmedBounds.extents.y * sprite.transform.lossyScale.y, untrimmedBounds.extents.z);
			Vector2	overshootTopRight = untrimmedBounds.center + untrimmedBounds.extents - (_cutoffBoundsCollider.bounds.center + _cutoffBoundsCollider.bounds.extents);
			Vector2	overshootBottomLeft = untrimmedBounds.center - untrimmedBounds.extents - (_cutoffBoundsCollider.bounds.center - _cutoffBoundsCollider.bounds.extents);
			// Only overshoot outward counts: positive past the top or right, negative past the
			// bottom or left.
			overshootTopRight = Vector2.Max(Vector2.zero, overshootTopRight);
			overshootBottomLeft = Vector2.Min(Vector2.zero, overshootBottomLeft);
			// Overshoot divided by the full size: extent 2 (width 4) with 1 unit of overshoot
			// gives 0.25, so clipTopRight.x becomes 0.75.
			Vector2	topRightCut = new Vector2(overshootTopRight.x / untrimmedBounds.extents.x, overshootTopRight.y / untrimmedBounds.extents.y) * 0.5f;
			Vector2	bottomLeftCut = new Vector2(Mathf.Abs(overshootBottomLeft.x / untrimmedBounds.extents.x), Mathf.Abs(overshootBottomLeft.y / untrimmedBounds.extents.y)) * 0.5f;
			sprite.clipTopRight = Vector2.one - topRightCut;
			sprite.clipBottomLeft = bottomLeftCut;
		}
	}
}

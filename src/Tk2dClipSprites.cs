using UnityEngine;

/// <summary>
/// Each frame clips child clipped sprites to the box collider's world bounds.
/// </summary>
public class Tk2dClipSprites : MonoBehaviour
{
	public BoxCollider2D _cutoffBoundsCollider;
	private tk2dClippedSprite[] _sprites;

	private void
	LateUpdate()
	{
		_sprites = GetComponentsInChildren<tk2dClippedSprite>();
		tk2dClippedSprite[] sprites = _sprites;
		foreach (tk2dClippedSprite tk2dClippedSprite in sprites)
		{
			Bounds	untrimmedBounds = tk2dClippedSprite.GetUntrimmedBounds();
			untrimmedBounds.center = tk2dClippedSprite.transform.TransformPoint(untrimmedBounds.center);
			untrimmedBounds.extents = new Vector3(untrimmedBounds.extents.x * tk2dClippedSprite.transform.lossyScale.x, untrimmedBounds.extents.y * tk2dClippedSprite.transform.lossyScale.y, untrimmedBounds.extents.z);
			// Positive parts give how far the sprite sticks out past the top-right; negative parts
			// below give overshoot at the bottom-left.
			Vector2	vector = untrimmedBounds.center + untrimmedBounds.extents - (_cutoffBoundsCollider.bounds.center + _cutoffBoundsCollider.bounds.extents);
			Vector2	vector2 = untrimmedBounds.center - untrimmedBounds.extents - (_cutoffBoundsCollider.bounds.center - _cutoffBoundsCollider.bounds.extents);
			vector = Vector2.Max(Vector2.zero, vector);
			vector2 = Vector2.Min(Vector2.zero, vector2);
			// Halving turns overshoot relative to extents into a share of full size; example:
			// extent 2 and overshoot 1 clips 0.25.
			Vector2	vector3 = new Vector2(vector.x / untrimmedBounds.extents.x, vector.y / untrimmedBounds.extents.y) * 0.5f;
			Vector2	vector4 = new Vector2(Mathf.Abs(vector2.x / untrimmedBounds.extents.x), Mathf.Abs(vector2.y / untrimmedBounds.extents.y)) * 0.5f;
			tk2dClippedSprite.clipTopRight = Vector2.one - vector3;
			tk2dClippedSprite.clipBottomLeft = vector4;
		}
	}
}

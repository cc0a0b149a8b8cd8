using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Adds a base color to the sprite of each non-trigger body entering this trigger and removes it
/// when that body leaves. The list keeps one entry per sprite, so the color is added only once, and
/// every remaining sprite is cleaned up on disable.
/// </summary>
public class Tk2dChangeBaseColorOnTriggerEnter : MonoBehaviour
{
	public Color _newBaseColor = Color.white;
	private List<tk2dSprite> _affectedSprites = new List<tk2dSprite>();

	private void
	OnDisable()
	{
		foreach (tk2dSprite affectedSprite in _affectedSprites)
		{
			// Skips sprites destroyed while still inside the trigger.
			if (affectedSprite != null)
			{
				affectedSprite.RemoveBaseColor(_newBaseColor);
			}
		}
		_affectedSprites.Clear();
	}

	private void
	OnTriggerEnter2D(Collider2D other)
	{
		// Trigger colliders and colliders without a rigidbody are ignored. The sprite is found
		// from the rigidbody, so several colliders on one body share one entry.
		if (!other.isTrigger && other.attachedRigidbody != null)
		{
			tk2dSprite	sprite = other.attachedRigidbody.GetComponentInChildren<tk2dSprite>();
			if (sprite != null && !_affectedSprites.Contains(sprite))
			{
				sprite.AddBaseColor(_newBaseColor);
				_affectedSprites.Add(sprite);
			}
		}
	}

	private void
	OnTriggerExit2D(Collider2D other)
	{
		if (!other.isTrigger && other.attachedRigidbody != null)
		{
			tk2dSprite	sprite = other.attachedRigidbody.GetComponentInChildren<tk2dSprite>();
			if (sprite != null && _affectedSprites.Contains(sprite))
			{
				sprite.RemoveBaseColor(_newBaseColor);
				_affectedSprites.Remove(sprite);
			}
		}
	}
}

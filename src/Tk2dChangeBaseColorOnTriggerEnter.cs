using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Tints non-trigger bodies inside this trigger and removes the tint when they leave or when this
/// is disabled.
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
		if (!other.isTrigger && other.attachedRigidbody != null)
		{
			tk2dSprite	componentInChildren = other.attachedRigidbody.GetComponentInChildren<tk2dSprite>();
			// The list stops a body with several colliders from stacking the tint more than once.
			if (componentInChildren != null && !_affectedSprites.Contains(componentInChildren))
			{
				componentInChildren.AddBaseColor(_newBaseColor);
				_affectedSprites.Add(componentInChildren);
			}
		}
	}

	private void
	OnTriggerExit2D(Collider2D other)
	{
		if (!other.isTrigger && other.attachedRigidbody != null)
		{
			tk2dSprite	componentInChildren = other.attachedRigidbody.GetComponentInChildren<tk2dSprite>();
			if (componentInChildren != null && _affectedSprites.Contains(componentInChildren))
			{
				componentInChildren.RemoveBaseColor(_newBaseColor);
				_affectedSprites.Remove(componentInChildren);
			}
		}
	}
}

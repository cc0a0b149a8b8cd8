/*
 * Calls PlayFromFrame(0) on the animator each time this component is enabled.
 */
using UnityEngine;

public class Tk2dPlayAnimationWhenEnabled : MonoBehaviour
{
	public tk2dSpriteAnimator _animator;

	private void
	Reset()
	{
		_animator = GetComponentInChildren<tk2dSpriteAnimator>();
	}

	private void
	OnEnable()
	{
		_animator.PlayFromFrame(0);
	}
}

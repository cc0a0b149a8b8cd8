/*
 * Deactivates this object when its animator completes a clip. The handler is attached once in
 * Start and never removed.
 */
using UnityEngine;

public class Tk2dDisableWhenAnimationDone : MonoBehaviour
{
	public tk2dSpriteAnimator _animator;

	private void
	Reset()
	{
		_animator = GetComponentInChildren<tk2dSpriteAnimator>();
	}

	private void
	Start()
	{
		_animator.AnimationCompleted += AnimationCompletedDelegate;
	}

	private void
	AnimationCompletedDelegate(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip)
	{
		gameObject.SetActive(false);
	}
}

/*
 * Destroys this object when any of the listed animators completes a clip. It first unsubscribes
 * from all of them, so no later completion calls back into it.
 */
using UnityEngine;

public class Tk2dDestroyWhenAnimationDone : MonoBehaviour
{
	public tk2dSpriteAnimator[] _animators;

	private void
	Start()
	{
		foreach (tk2dSpriteAnimator animator in _animators)
		{
			animator.AnimationCompleted += AnimationCompletedDelegate;
		}
	}

	private void
	AnimationCompletedDelegate(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip)
	{
		foreach (tk2dSpriteAnimator animator in _animators)
		{
			animator.AnimationCompleted -= AnimationCompletedDelegate;
		}
		Destroy(gameObject);
	}
}

using UnityEngine;

/// <summary>
/// Destroys this object when any listed animator finishes a clip.
/// </summary>
public class Tk2dDestroyWhenAnimationDone : MonoBehaviour
{
	public tk2dSpriteAnimator[] _animators;

	private void
	Start()
	{
		tk2dSpriteAnimator[] animators = _animators;
		foreach (tk2dSpriteAnimator tk2dSpriteAnimator in animators)
		{
			tk2dSpriteAnimator.AnimationCompleted += AnimationCompletedDelegate;
		}
	}

	private void
	AnimationCompletedDelegate(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip)
	{
		tk2dSpriteAnimator[] animators = _animators;
		foreach (tk2dSpriteAnimator tk2dSpriteAnimator in animators)
		{
			// Unsubscribing from all animators first stops a second completion from running again
			// on a destroyed object.
			tk2dSpriteAnimator.AnimationCompleted -= AnimationCompletedDelegate;
		}
		Object.Destroy(base.gameObject);
	}
}

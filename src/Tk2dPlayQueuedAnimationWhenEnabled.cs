/*
 * Each time this component is enabled, plays the clips named in _animQueue in order. The next clip
 * starts whenever the animator reports a completed clip, and nothing more starts after the last
 * one.
 */
using UnityEngine;

public class Tk2dPlayQueuedAnimationWhenEnabled : MonoBehaviour
{
	public tk2dSpriteAnimator _animator;
	public string[] _animQueue;
	private int _currentIndex;

	private void
	Reset()
	{
		_animator = GetComponentInChildren<tk2dSpriteAnimator>();
	}

	private void
	OnEnable()
	{
		// Resetting the index makes each re-enable start the queue from the first name again.
		_currentIndex = 0;
		_animator.AnimationCompleted += AnimationCompletedDelegate;
		StartNewAnim();
	}

	private void
	OnDisable()
	{
		// The handler is attached only while this component is enabled, so completions while
		// disabled start nothing.
		_animator.AnimationCompleted -= AnimationCompletedDelegate;
	}

	private void
	StartNewAnim()
	{
		if (_currentIndex < _animQueue.Length)
		{
			_animator.PlayFromFrame(_animQueue[_currentIndex], 0);
			_currentIndex++;
		}
	}

	private void
	AnimationCompletedDelegate(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip)
	{
		StartNewAnim();
	}
}

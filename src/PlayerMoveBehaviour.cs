/*
 * Feeds input direction into MoveBehaviour each frame and plays _inAnimation first, then
 * _loopAnimation after it completes. Disabling ends a running move.
 */
using Rewired;
using UnityEngine;

public class PlayerMoveBehaviour : MoveBehaviour
{
	public string _inAnimation;

	public string _loopAnimation;

	protected override void InitiateInternal()
	{
		_animationName = _inAnimation;
		base.InitiateInternal();
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		if (_isExecuting)
		{
			Terminate();
		}
	}

	private void Update()
	{
		// Read even while idle, so CanExecute sees current input.
		_direction = JotunUtil.Input.GetInputDirection();
	}

	protected override void AnimationComplete()
	{
		if (_animationName == _inAnimation)
		{
			_animationName = _loopAnimation;
		}
	}
}

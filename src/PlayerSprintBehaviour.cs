/*
 * A sprint that runs while Power is held. Initiation multiplies the fps of every clip in the
 * animator's library by _animationSpeedModifier, and termination divides it back. Releasing Power
 * ends it.
 */
using UnityEngine;

public class PlayerSprintBehaviour : PlayerMoveBehaviour
{
	public float _animationSpeedModifier;

	protected override void InitiateInternal()
	{
		base.InitiateInternal();
		foreach (tk2dSpriteAnimationClip clip in _animator.Library.clips)
		{
			clip.fps *= _animationSpeedModifier;
		}
	}

	protected override void ExecuteInternal()
	{
		base.ExecuteInternal();
		if (!JotunUtil.Input.GetButton("Power"))
		{
			Terminate();
		}
	}

	protected override void TerminateInternal()
	{
		base.TerminateInternal();
		CancelInvoke();
		foreach (tk2dSpriteAnimationClip clip in _animator.Library.clips)
		{
			// Division undoes the multiplication from initiation and restores the original fps.
			clip.fps /= _animationSpeedModifier;
		}
	}

	public override bool CanExecute()
	{
		return JotunUtil.Input.GetButton("Power") && base.CanExecute();
	}
}

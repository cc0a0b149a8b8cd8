using UnityEngine;

/// <summary>
/// Runs once, ending with its clip.
/// </summary>
public class DoOnceBehaviour : BaseBehaviour
{
	private bool _hasExecuted;

	protected override void InitiateInternal()
	{
		base.InitiateInternal();
		_hasExecuted = true;
	}

	public override bool CanExecute()
	{
		return !_hasExecuted && base.CanExecute();
	}
}

using UnityEngine;

/// <summary>
/// Base of effects that run as one step of a sequence and tell when they are done.
/// </summary>
public class SequentiableBehaviour : MonoBehaviour
{
	public delegate void SequenceCompletedHandler(SequentiableBehaviour sequence);

	public event SequenceCompletedHandler SequenceCompleted;

	/// <summary>
	/// Raised on every call; listeners ignore repeats.
	/// </summary>
	protected void EndSequence()
	{
		if (SequenceCompleted != null)
		{
			SequenceCompleted(this);
		}
	}
}

using UnityEngine;

/// <summary>
/// Simple class that changes a target's position when this scripts OnEnable method is called.
/// </summary>
public class ChangeTargetPositionOnEnable : MonoBehaviour
{
    /// <summary>
    /// ObjectTarget to move
    /// </summary>
    public ObjectTarget _target;

    /// <summary>
    /// Position to move the target to.
    /// </summary>
    public Transform position;

    /// <summary>
    /// The closest target to this object is moved, with no distance limit.
    /// </summary>
    void OnEnable()
    {
        _target.GetClosestTarget(transform, float.MaxValue).transform.position = position.position;
    }
}

using UnityEngine;

/// <summary>
/// The moving base of the enemy walks (follow, flee, patrol): they set _direction and call
/// base.ExecuteInternal, which moves at _speed and ends the walk when the direction is zero.
/// </summary>
public class WalkBehaviour : MoveBehaviour
{
}

using UnityEngine;

/// <summary>
/// Gives the point a follower heads for on its way to a target; the base goes straight there.
/// </summary>
public class BasePathfinder : MonoBehaviour
{
	public virtual Vector2 CalculateTargetPoint(Vector2 position, Vector2 targetPoint, Collider2D collider)
	{
		return targetPoint;
	}
}

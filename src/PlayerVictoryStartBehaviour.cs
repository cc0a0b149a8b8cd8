/*
 * On initiation, sets both current and last facing direction to _startDirection, right by default.
 */
using UnityEngine;

public class PlayerVictoryStartBehaviour : DoOnceBehaviour
{
	public Vector2 _startDirection = Vector2.right;

	protected override void InitiateInternal()
	{
		base.InitiateInternal();
		_direction = _startDirection;
		_lastActiveDirection = _direction;
	}
}

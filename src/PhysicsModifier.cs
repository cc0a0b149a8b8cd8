using UnityEngine;

/// <summary>
/// While enabled under a character, multiplies the speed the character drives itself with.
/// </summary>
public class PhysicsModifier : MonoBehaviour
{
	public float _speedModifier = 1f;
}

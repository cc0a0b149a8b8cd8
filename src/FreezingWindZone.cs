/*
 * Registers this object's collider with the FreezingWind as a safe or danger zone while enabled,
 * and removes it on disable.
 */
using UnityEngine;

public class FreezingWindZone : MonoBehaviour
{
	public enum FreezingZoneType
	{
		SAFE,
		DANGER
	}
	public FreezingZoneType _zoneType;
	public FreezingWind _freezingWind;

	/// <summary>
	/// Fills the wind reference from a parent when the component is reset in the editor.
	/// </summary>
	private void Reset()
	{
		_freezingWind = GetComponentInParent<FreezingWind>();
	}

	private void OnEnable()
	{
		switch(_zoneType)
		{
		case FreezingZoneType.SAFE:
			_freezingWind.AddSafeCollider(GetComponent<Collider2D>());
			break;
		case FreezingZoneType.DANGER:
			_freezingWind.AddDangerCollider(GetComponent<Collider2D>());
			break;
		}
	}

	private void OnDisable()
	{
		switch (_zoneType)
		{
		case FreezingZoneType.SAFE:
			_freezingWind.RemoveSafeCollider(GetComponent<Collider2D>());
			break;
		case FreezingZoneType.DANGER:
			_freezingWind.RemoveDangerCollider(GetComponent<Collider2D>());
			break;
		}
	}
}

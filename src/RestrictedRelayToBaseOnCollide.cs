using System.Linq;
using UnityEngine;

/// <summary>
/// Relay trigger collision events but limiting the other end to specific
/// layers. You can select the allowed collision layers in the menu.
/// This will prevent unallowed layers to interact with this AND the paired object
/// </summary>
public class RestrictedRelayToBaseOnCollide : RelayTriggerToBaseOnCollide
{
	/// <summary>
	/// Compared as raw layer indices, so each LayerType value has to equal the Unity layer number
	/// it names.
	/// </summary>
	public LayerType[] _allowedCollisionLayers;
	protected override void OnTriggerEnter2D(Collider2D other)
	{
		// A rejected enter never reaches the base class, so it is also never queued for a later
		// replay.
		if(_allowedCollisionLayers.Any(c => (int)c == other.gameObject.layer))
		{
			base.OnTriggerEnter2D(other);
		}
	}

	protected override void OnTriggerExit2D(Collider2D other)
	{
		if (_allowedCollisionLayers.Any(c => (int)c == other.gameObject.layer))
		{
			base.OnTriggerExit2D(other);
		}
	}

	protected override void OnTriggerStay2D(Collider2D other)
	{
		if (_allowedCollisionLayers.Any(c => (int)c == other.gameObject.layer))
		{
			base.OnTriggerStay2D(other);
		}
	}
}

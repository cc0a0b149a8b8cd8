/*
 * Shows the objects tied to a trigger zone while something is inside it, and falls back to a
 * default object otherwise. Awake adds a relay to each zone collider so its trigger events reach
 * these overrides, with that collider passed as self.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ZoneObjectManager : BaseOnCollide {
	[Serializable]
	public class ColliderObjectPair {
		public Collider2D collider;
		public GameObject gameObject;
	}

	public List<ColliderObjectPair> _zoneObjectPairs = new List<ColliderObjectPair>();
	public GameObject _defaultObject;

	private void Awake () {
		foreach (ColliderObjectPair pair in _zoneObjectPairs) {
			pair.collider.gameObject.AddComponent<RelayTriggerToBaseOnCollide>().relayTarget = this.gameObject;
		}
	}

	/// <summary>
	/// Several pairs may share a collider; all of them turn on and the default hides.
	/// </summary>
	protected override void InternalRelayedOnTriggerEnter2D (Collider2D other, Collider2D self) {
		_zoneObjectPairs
			.FindAll(p => p.collider == self)
			.ForEach(p => p.gameObject.SetActive(true));

		_defaultObject.SetActive(false);
	}

	protected override void InternalRelayedOnTriggerExit2D (Collider2D other, Collider2D self) {
		_zoneObjectPairs
			.FindAll(p => p.collider == self)
			.ForEach(p => p.gameObject.SetActive(false));

		// The default returns only once no pair's object is active, so leaving one of two
		// overlapping zones keeps it hidden.
		if (!_zoneObjectPairs.Any(p => p.gameObject.activeSelf)) {
			_defaultObject.SetActive(true);
		}
	}
}

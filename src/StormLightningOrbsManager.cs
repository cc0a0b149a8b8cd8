using UnityEngine;

/// <summary>
/// Watches a set of lightning orbs; once all of them are lit it raises Triggered and turns them all
/// off, which re-arms each after its own delay.
/// </summary>
public class StormLightningOrbsManager : MonoBehaviour
{
	public delegate void TriggeredHandler();
	public event TriggeredHandler Triggered;

	public StormLightningOrb[] _orbs = new StormLightningOrb[0];

	private void OnEnable()
	{
		foreach (StormLightningOrb orb in _orbs)
		{
			orb.Triggered += OrbTriggered;
		}
	}

	private void OnDisable()
	{
		foreach (StormLightningOrb orb in _orbs)
		{
			orb.Triggered -= OrbTriggered;
		}
	}

	private void OrbTriggered()
	{
		// A lit orb keeps its spawner on until it is deactivated.
		foreach (StormLightningOrb orb in _orbs)
		{
			if (!orb._spawner.activeSelf)
			{
				return;
			}
		}
		if (Triggered != null)
		{
			Triggered();
		}
		foreach (StormLightningOrb orb in _orbs)
		{
			orb.Deactivate();
		}
	}
}

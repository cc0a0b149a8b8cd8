using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The player's progress: flags, god power charges, health and the Valhalla records.
/// </summary>
[Serializable]
public class SaveGame
{
	// The player's max health.
	public float characterHealth = 100.0f;
	// One entry per charge of capacity: a power's capacity is how often its type is listed.
	public List<GodPowerType> availablePowers = new List<GodPowerType>();

	// Valhalla records; a negative value means no record yet.
	public float damageTakenNature = -1.0f, damageTakenLoot = -1.0f, damageTakenWinter = -1.0f, damageTakenStorm = -1.0f, damageTakenFire = -1.0f, damageTakenOdin = -1.0f;
	public float timeNature = -1.0f, timeLoot = -1.0f, timeWinter = -1.0f, timeStorm = -1.0f, timeFire = -1.0f, timeOdin = -1.0f;
	public int powerNature = -1, powerLoot = -1, powerWinter = -1, powerStorm = -1, powerFire = -1, powerOdin = -1;

	private List<JotunFlag> _flags = new List<JotunFlag>();
	private List<JotunFlag> _temporaryFlags = new List<JotunFlag>();

	public bool HasFlag(JotunFlag flag)
	{
		return _flags.Contains(flag);
	}

	/// <summary>
	/// A temporary flag lasts until the level really changes (ClearTemporaryFlags).
	/// </summary>
	public void AddFlag(JotunFlag flag, bool temporary)
	{
		if (!_flags.Contains(flag))
		{
			_flags.Add(flag);
		}
		if (temporary && !_temporaryFlags.Contains(flag))
		{
			_temporaryFlags.Add(flag);
		}
		else if (!temporary)
		{
			_temporaryFlags.Remove(flag);
		}
	}

	public void ClearTemporaryFlags()
	{
		_flags.RemoveAll(f => _temporaryFlags.Contains(f));
		_temporaryFlags.Clear();
	}

	public int GetGodPowerCharges(GodPowerType type)
	{
		return availablePowers.Count(p => p == type);
	}

	public void AddGodPowerCharge(GodPowerType type)
	{
		availablePowers.Add(type);
	}
}

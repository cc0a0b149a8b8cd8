/*
 * Owns the god power components among its children and tracks which one is selected. Selection
 * changes in three ways: through the ChangePower axis with a minimum real-time gap, by type from
 * other code, or on reset. Each change, use and reset raises PowerTypeChanged with the type and
 * its current and maximum charges. UsePower fires the selected power only while it has charges,
 * then raises PowerTypeChanged and PowerUsed. Scrolling skips powers whose maximum is zero.
 */
using UnityEngine;

public class GodPowersManager : MonoBehaviour 
{
	public delegate void PowerTypeChangedHandler(GodPowerType newType, int charges, int maxCharges);
	public event PowerTypeChangedHandler PowerTypeChanged;

	public delegate void PowerUsedHandler(GodPowerType type);
	public event PowerUsedHandler PowerUsed;
	
	public const float CHANGE_POWER_DELAY = 0.18f;

	public float _maxPower = 100.0f;
	public float _powerDecayDelay = 5.0f;
	public float _powerDecayRate = 10.0f;

	public bool _allowLoop;

	/// <summary>
	/// Real time of the last accepted change; zeroed while the axis is idle, so the next push is
	/// accepted at once.
	/// </summary>
	public float _lastChangePowerTime;

	private BaseGodPower[] _godPowers;
	private int _activePowerIndex;

	private AudioManager _audioManager;

	private void Awake()
	{
		_audioManager = this.GetComponentInChildren<AudioManager>();
	}

	private void Start()
	{
		_godPowers = this.GetComponentsInChildren<BaseGodPower>();
		// The powers must be gathered first, because ResetAllCharges returns early while
		// _godPowers is null.
		ResetAllCharges(true);
		ChangeGodPower(0);
	}

	private void LateUpdate()
	{
		float changePower = JotunUtil.Input.GetAxis("ChangePower", false);

		if (changePower < 0)
		{
			ChangeGodPower(_activePowerIndex - 1, true, 0);
		}
		else if (changePower > 0)
		{
			ChangeGodPower(_activePowerIndex + 1, true, 0);
		} 
		else
		{
			_lastChangePowerTime = 0;
		}
	}

	/// <summary>
	/// Selects the first power of the given type, skipping the delay, the sound and the
	/// zero-maximum check; an unknown type changes nothing.
	/// </summary>
	public void ChangeGodPowerByType(GodPowerType type)
	{
		for (var i = 0; i < _godPowers.Length; i ++)
		{
			if (_godPowers[i]._type == type)
			{
				_activePowerIndex = i;
				if (PowerTypeChanged != null)
				{
					PowerTypeChanged(currentPowerType, _godPowers[_activePowerIndex].numberOfCharges, _godPowers[_activePowerIndex].maxNumberOfCharges);
				}
				return;
			}
		}
	}

	private void ChangeGodPower(int index, bool playChangeSound = false, int direction = 0, bool bypassTimeCheck = false)
	{
		if(!_allowLoop)
		{
			// Without looping, an index past either end is ignored rather than wrapped.
			if(index < 0 || index >= _godPowers.Length)
				return;
		}

		if (Time.realtimeSinceStartup - _lastChangePowerTime > CHANGE_POWER_DELAY || bypassTimeCheck)
		{
			_lastChangePowerTime = Time.realtimeSinceStartup;

			// C# % keeps the dividend's sign, so a negative result is shifted up: with 4 powers,
			// -1 % 4 = -1, plus 4 gives 3.
			var powerIndex = index % _godPowers.Length;
			if (powerIndex < 0)
			{
				powerIndex += _godPowers.Length;
			}

			// A power with a zero maximum is skipped by recursing one step further with the time
			// check bypassed. When no direction is given, it comes from the requested index.
			// Example: active 1, request 2 with power 2 empty gives direction 1 and a call for 3.
			// Once a direction is set, arriving back at the active index ends the search.
			if (_godPowers[powerIndex].maxNumberOfCharges == 0)
			{
				if (direction == 0)
				{
					direction = index < _activePowerIndex ? -1 : 1;
				}
				else if (powerIndex == _activePowerIndex)
				{
					return;
				}
				ChangeGodPower(powerIndex+direction, playChangeSound, direction, true);
				return;
			}

			_activePowerIndex = powerIndex;

			if (playChangeSound)
			{
				_audioManager.PlaySound("ChangePower", UnityEngine.WiiU.AudioOutput.TV);
			}

			if (PowerTypeChanged != null)
			{
				PowerTypeChanged(currentPowerType, _godPowers[_activePowerIndex].numberOfCharges, _godPowers[_activePowerIndex].maxNumberOfCharges);
			}
		}
	}

	public void UsePower()
	{
		if (GetNumberAvailableCharges() > 0)
		{
			_godPowers[_activePowerIndex].ActivatePower();
			if (PowerTypeChanged != null)
			{
				PowerTypeChanged(currentPowerType, _godPowers[_activePowerIndex].numberOfCharges, _godPowers[_activePowerIndex].maxNumberOfCharges);
			}
			if (PowerUsed != null)
			{
				PowerUsed(_godPowers[_activePowerIndex]._type);
			}
		}
	}

	public int GetNumberAvailableCharges()
	{
		if(_activePowerIndex < _godPowers.Length)
		{
			return _godPowers[_activePowerIndex].numberOfCharges;
		}
		return 0;
	}
	
	public int GetNumberAvailableCharges(GodPowerType type)
	{
		for (var i = 0; i < _godPowers.Length; i ++)
		{
			if (_godPowers[i]._type == type)
			{
				return _godPowers[i].numberOfCharges;
			}
		}
		return 0;
	}

	public void ResetAllCharges(bool stopPowers)
	{
		if (_godPowers == null)
		{
			return;
		}
	
		for(var i = 0; i < _godPowers.Length; i ++)
		{
			if(_godPowers[i] == null)
				continue;
			
			if(stopPowers)
			{
				_godPowers[i].ResetPower();
			}
			_godPowers[i].RestorePower();
			
			if(PowerTypeChanged != null)
			{
				PowerTypeChanged(_godPowers[i]._type, _godPowers[i].numberOfCharges, _godPowers[i].maxNumberOfCharges);
			}
		}
		
		// Re-selecting the current index lets the skip logic move off a power whose maximum became
		// zero, if the delay allows.
		ChangeGodPower(_activePowerIndex, false, 0);
	}

	public GodPowerType currentPowerType { get { return _godPowers[_activePowerIndex]._type; } }
	public string currentPowerAnimation { get { return _godPowers[_activePowerIndex]._powerAnimation; } }
}

/*
 * Holds one god power's charge count and the activation step that subclasses build on. Charges
 * refill to maxNumberOfCharges on enable and through RestorePower. That maximum comes from the
 * save game, or from a fixed per-type table when the Valhalla flag is set. ActivatePower replays
 * the optional effect facing the player's last direction, and spends a charge only while input is
 * enabled.
 */
using UnityEngine;

public class BaseGodPower : MonoBehaviour 
{
	public GodPowerType _type;
	public string _powerAnimation;
	public GameObject _activateEffect;

	private int _numberOfCharges;

	protected virtual void OnEnable()
	{
		JotunUtil.PlayerPawn.Reinitialize += ResetPower;
		_numberOfCharges = maxNumberOfCharges;
	}

	protected virtual void OnDisable()
	{
		if (!JotunUtil.isQuitting)
		{
			JotunUtil.PlayerPawn.Reinitialize -= ResetPower;
		}
	}

	public virtual void ActivatePower()
	{
		if (_activateEffect != null)
		{
			// Turning the effect off and on restarts it even if it is still playing.
			_activateEffect.SetActive(false);
			_activateEffect.SetActive(true);
			_activateEffect.GetComponentInChildren<tk2dSprite>().FlipX = JotunUtil.PlayerObject.GetComponentInChildren<BehaviourManager>().lastActiveDirection.x < 0.0f;
		}
		
		if (JotunUtil.Input.GetEnabled())
		{
			_numberOfCharges --;
			PlatformManager.Instance.UpdatePlatformStat(JotunStatType.GODPOWER_USED, 0);
		}
	}

	public virtual void ResetPower()
	{
	}

	public void RestorePower()
	{
		_numberOfCharges = maxNumberOfCharges;
	}

	public int numberOfCharges { get { return _numberOfCharges; } }
	public int maxNumberOfCharges
	{
		get 
		{
			if (SaveManager.GetInstance().currentSaveGame.HasFlag(JotunFlag.VALHALLA_MODE_ACTIVATED))
			{
				return GetValhallaNumberCharges();
			}
			else
			{
				return SaveManager.GetInstance().currentSaveGame.GetGodPowerCharges(_type);
			}
		}
	}

	private int GetValhallaNumberCharges()
	{
		switch (_type)
		{
			case GodPowerType.LANCE:
			case GodPowerType.DECOY:
			case GodPowerType.SHIELD:
				return 2;
			default:
				return 3;
		}
	}
}

/*
 * When its pawn takes blind damage, the orb enables its spawner and raises Triggered. It then
 * ignores further blind hits until Deactivate disables the spawner and _reactivateDelay seconds
 * pass.
 */
using UnityEngine;

public class StormLightningOrb : MonoBehaviour
{
	public delegate void TriggeredHandler();
	public event TriggeredHandler Triggered;
	
	public GameObject _spawner;
	public GameObject _upBeam;
	public GameObject _cameraBound;
	public float _reactivateDelay = 5.0f;
	private Pawn _pawn;
	private bool _canActivate = true;

	private void Awake()
	{
		_pawn = GetComponentInChildren<Pawn>();
	}

	private void OnEnable()
	{
		_pawn.Damaged += TryActivate;
	}

	private void OnDisable()
	{
		_pawn.Damaged -= TryActivate;
	}

	private void TryActivate(DamageDefine damageDefine)
	{
		if(_canActivate && damageDefine.IsDamageType(DamageType.BLIND))
		{
			Activate();
		}
	}

	/// <summary>
	/// Skips the _canActivate check, so direct calls work even during the cooldown.
	/// </summary>
	public void Activate()
	{
		_spawner.SetActive(true);
		_canActivate = false;
		if (Triggered != null)
		{
			Triggered();
		}
	}

	public void Deactivate()
	{
		_spawner.SetActive(false);
		Invoke("CanReactivate", _reactivateDelay);
	}

	private void CanReactivate()
	{
		_canActivate = true;
	}
}

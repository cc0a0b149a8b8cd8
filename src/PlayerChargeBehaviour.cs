/*
 * A charge that starts only on the frame Power is pressed, if the base conditions pass. Awake
 * creates a child marker object, and each initiation moves it to the local offset given by the
 * last facing direction.
 */
using UnityEngine;

public class PlayerChargeBehaviour : ChargeBehaviour
{
	private GameObject _chargeTarget;

	protected override void Awake()
	{
		base.Awake();
		_chargeTarget = new GameObject();
		_chargeTarget.name = "PlayerChargeTarget";
		_chargeTarget.transform.parent = transform;
		_chargeTarget.transform.localPosition = Vector3.right;
		_chargeTarget.transform.localRotation = Quaternion.identity;
		_chargeTarget.transform.localScale = Vector3.one;
	}

	protected override void InitiateInternal()
	{
		// The marker is moved before base initiation runs, so that step already sees it at the
		// facing offset.
		_chargeTarget.transform.localPosition = _lastActiveDirection;
		base.InitiateInternal();
	}

	public override bool CanExecute()
	{
		return JotunUtil.Input.GetButtonDown("Power") && base.CanExecute();
	}
}

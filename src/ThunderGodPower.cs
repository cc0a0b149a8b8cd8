/*
 * Empowers the player's charged attack for _activeTime seconds. While the power is active,
 * entering PlayerChargedAttackBehaviour enables _activeBehaviour, and the charge-release event
 * enables _enableOnRelease. Any other behaviour turns both off, and the behaviour-change
 * subscription is dropped at the first change after the power expires.
 */
using UnityEngine;

public class ThunderGodPower : BaseGodPower
{
	public GameObject _activeBehaviour;
	public GameObject _enableOnRelease;
	public GameObject _activeEffect;
	public float _activeTime = 20.0f;
	private bool _isActive;
	private BehaviourManager _playerBehaviourManager;
	private tk2dSpriteAnimator _hammerAnimator;
	private tk2dSpriteAnimator _playerAnimator;

	private void Reset()
	{
		_type = GodPowerType.THUNDER;
	}

	private void Awake()
	{
		_playerBehaviourManager = JotunUtil.PlayerObject.GetComponentInChildren<BehaviourManager>();
		// Behaviour events are watched for the component's whole life, unlike behaviour changes.
		_playerBehaviourManager.BehaviourEvent += PlayerBehaviourEvent;
	}

	private void OnDestroy()
	{
		_playerBehaviourManager.BehaviourEvent -= PlayerBehaviourEvent;
	}

	private void Update()
	{
		if (_activeBehaviour.activeSelf)
		{
			// Animators are looked up on the first frame the behaviour is active, and the hammer
			// then copies the player's animation speed.
			if (_hammerAnimator == null)
			{
				_hammerAnimator = GetComponentInChildren<tk2dSpriteAnimator>();
			}
			if (_playerAnimator == null)
			{
				_playerAnimator = JotunUtil.PlayerObject.GetComponentInChildren<tk2dSpriteAnimator>();
			}
			_hammerAnimator.ClipFps = _playerAnimator.ClipFps;
		}
	}

	public override void ActivatePower()
	{
		base.ActivatePower();
		// This handler unsubscribes itself on the first behaviour change after the power ends.
		_playerBehaviourManager.BehaviourChanged += PlayerBehaviourChanged;
		_activeEffect.SetActive(true);
		if (IsInvoking("DisablePower"))
		{
			CancelInvoke("DisablePower");
		}
		Invoke("DisablePower", _activeTime);
		_isActive = true;
	}

	public override void ResetPower()
	{
		base.ResetPower();
		// A pending DisablePower means the power is running, so it is ended now.
		if (IsInvoking("DisablePower"))
		{
			CancelInvoke("DisablePower");
			DisablePower();
		}
	}

	private void DisablePower()
	{
		_activeEffect.SetActive(false);
		_isActive = false;
	}

	private void PlayerBehaviourChanged(BaseBehaviour newBehaviour)
	{
		if(_isActive && newBehaviour is PlayerChargedAttackBehaviour)
		{
			_activeBehaviour.SetActive(true);
		}
		else
		{
			_activeBehaviour.SetActive(false);
			_enableOnRelease.SetActive(false);
			if (!_isActive)
			{
				_playerBehaviourManager.BehaviourChanged -= PlayerBehaviourChanged;
			}
		}
	}

	private void PlayerBehaviourEvent(BehaviourEventType behaviourEvent)
	{
		if (_activeBehaviour.activeSelf && behaviourEvent == BehaviourEventType.THORA_CHARGE_RELEASE)
		{
			_enableOnRelease.SetActive(true);
		}
	}
}

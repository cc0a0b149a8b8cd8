/*
 * Plays a hurt sound on the gamepad output when the pawn under this rigidbody root takes real
 * damage or knockback, limited by cooldowns. With the stop flag set, the killing hit still plays,
 * but later hits stay silent until health is positive again.
 */
using UnityEngine;
using UnityEngine.WiiU;

public class PlaySoundWhenDamaged : MonoBehaviour {
	public string sound;
	public float _cooldown = 1.0F;
	public bool _stopSoundWhenDead;
	public float _knockbackCooldown = 1.0F;
	private Pawn _pawn;
	private AudioManager _audioManager;
	
	private bool _isPawnDead;
	private float _lastSoundTime;
	
	private void Awake () {
		var rBody = GetComponentInParent <Rigidbody2D>();
		_pawn = rBody.transform.GetComponentInChildren <Pawn>();
		_audioManager = rBody.transform.GetComponentInChildren <AudioManager>();
	}

	private void OnEnable () {
		_pawn.Damaged += PlaySound;
	}

	private void OnDisable () {
		_pawn.Damaged -= PlaySound;
	}
	
	private void PlaySound(DamageDefine damageDefine) {
		if(_pawn.health > 0){
			_isPawnDead = false;
		}
		if(!_isPawnDead || !_stopSoundWhenDead){
			if((damageDefine.damage > 0 && !_pawn.isInvulnerable) || damageDefine.IsDamageType(DamageType.KNOCKBACK)){
				var durationSinceLastSound = Time.time - _lastSoundTime;
				// With a 1s cooldown and a 0.5s knockback cooldown, knockback 0.6s after the last
				// sound plays, while plain damage waits the full second.
				if((damageDefine.IsDamageType(DamageType.KNOCKBACK) && durationSinceLastSound >= _knockbackCooldown) || durationSinceLastSound >= _cooldown){
					_audioManager.PlaySound(sound, AudioOutput.GAMEPAD);
					_lastSoundTime = Time.time;
				}
			}
			if(_pawn.health <= 0){
				_isPawnDead = true;
			}
		}
	}
}

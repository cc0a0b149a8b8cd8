/*
 * Plays a named sound on the gamepad output whenever any DamageOnCollide below this object,
 * inactive ones included, reports dealt damage.
 */
using UnityEngine;
using UnityEngine.WiiU;

public class PlaySoundOnCollideDamage : MonoBehaviour {
	public string _soundName;
	public AudioManager _audio;
	private DamageOnCollide[] _damageOnCollides;
	
	private void OnEnable () {
		// Collected on each enable; disabling unsubscribes from that same set.
		_damageOnCollides = GetComponentsInChildren <DamageOnCollide>(true);
		foreach(var col in _damageOnCollides){
			col.DealtDamage += PlaySound;
		}
	}
	private void OnDisable () {
		foreach(var col in _damageOnCollides){
			col.DealtDamage -= PlaySound;
		}
	}
	
	private void PlaySound () {
		_audio.PlaySound(_soundName, AudioOutput.GAMEPAD);
	}
}

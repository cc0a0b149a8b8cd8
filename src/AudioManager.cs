using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.WiiU;

/// <summary>
/// Plays the named sounds it holds, each on its own AudioSource on this object.
/// </summary>
public class AudioManager : MonoBehaviour
{
	[Serializable]
	public class Sound
	{
		public string _name;
		public AudioClip _clip;
		public bool _loop;
		public float _volume = 1.0f;
	}

	// Seconds during which one sound is not started again, by any AudioManager, so hits do not stack.
	private const float GLOBAL_SOUND_COOLDOWN = 0.05f;

	private static Dictionary<string, float> _lastPlayTimes = new Dictionary<string, float>();

	public Sound[] _sounds = new Sound[0];

	private Dictionary<string, AudioSource> _sources = new Dictionary<string, AudioSource>();

	/// <summary>
	/// The output picks the TV or the GamePad speaker, which only the Wii U has.
	/// </summary>
	public void PlaySound(string soundName, AudioOutput output)
	{
		Sound sound = _sounds.FirstOrDefault(s => s._name == soundName);
		float lastPlayTime;
		if (sound == null || _lastPlayTimes.TryGetValue(soundName, out lastPlayTime) && Time.realtimeSinceStartup - lastPlayTime < GLOBAL_SOUND_COOLDOWN)
		{
			return;
		}
		_lastPlayTimes[soundName] = Time.realtimeSinceStartup;

		AudioSource source;
		if (!_sources.TryGetValue(soundName, out source))
		{
			source = gameObject.AddComponent<AudioSource>();
			source.clip = sound._clip;
			source.loop = sound._loop;
			source.volume = sound._volume;
			_sources[soundName] = source;
		}
		source.Play();
	}

	public void StopLoop(string soundName)
	{
		AudioSource source;
		if (_sources.TryGetValue(soundName, out source) && source.loop)
		{
			source.Stop();
		}
	}

	public static void ClearGlobalSoundCooldown()
	{
		_lastPlayTimes.Clear();
	}
}

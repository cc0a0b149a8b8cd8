using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// Plays one music track per layer: a track started on a layer stops the one playing there, and
/// leaves its object on, so the level that holds it plays it again when it is enabled.
/// </summary>
public class MusicManager : MonoBehaviour
{
	// The music mixer group, whose mixer holds the volumes the options set.
	public AudioMixerGroup _musicMixerGroup;

	private Dictionary<int, ManagedMusic> _layers = new Dictionary<int, ManagedMusic>();

	public void PlayMusic(ManagedMusic music)
	{
		ManagedMusic playing;
		if (_layers.TryGetValue(music._musicLayer, out playing) && playing != null && playing != music)
		{
			playing._source.Stop();
		}
		_layers[music._musicLayer] = music;
		music._source.Play();
	}

	/// <summary>
	/// Stops the track and turns its object off, so enabling it again restarts it.
	/// </summary>
	public void StopMusic(ManagedMusic music, int layer)
	{
		ManagedMusic playing;
		if (_layers.TryGetValue(layer, out playing) && playing == music)
		{
			_layers.Remove(layer);
		}
		music._source.Stop();
		music.gameObject.SetActive(false);
	}
}

using UnityEngine;

/// <summary>
/// A music track that starts on its layer when enabled; the music manager stops it.
/// </summary>
public class ManagedMusic : MonoBehaviour
{
	public int _musicLayer;
	// The track; the AudioSource on this object when not set.
	public AudioSource _source;

	void OnEnable()
	{
		if (_source == null)
		{
			_source = GetComponent<AudioSource>();
		}
		if (JotunUtil.MusicManager != null)
		{
			JotunUtil.MusicManager.PlayMusic(this);
		}
		else
		{
			_source.Play();
		}
	}
}

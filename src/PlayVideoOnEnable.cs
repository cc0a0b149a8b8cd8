/*
 * Plays a MovieTexture on a mesh each time this object is enabled. Playback ends on input or when
 * the movie stops playing: the linked music stops, the material's _ColorMult fades to transparent
 * over _fadeTime, and then the video stops and this object deactivates itself. The movie mesh is
 * hidden on the enable frame and shown again by the next Update.
 */
using UnityEngine;
using System.Collections;

public class PlayVideoOnEnable : MonoBehaviour {
	public  MeshRenderer _movieTexture;
	public ManagedMusic  _music;

	[SerializeField]
	private Material _defaultVideoMaterial;
	[SerializeField]
	private Material _transitionVideoMaterial;

	public bool _loopVideo = false;

	public bool _disableOnInput = true;
	public float _timeBeforeDsiableOnInput = 3f;

	public float _fadeTime = 1.0f;

	private bool _isEnding = false;
	private bool _initializeNextFrame = false;

	private float _timer = 0.0f;
	private float _cancelTimer = 0f;

	private Color _endColor = Color.white;

	private bool _hardwareVideoPlaying = false;
	private bool _issuePluginEvent = false;

	private bool _firstEnable = true;

	void Awake()
	{

		_endColor.a = 0.0f;
	}

	void OnEnable()
	{
		_isEnding = false;
		_timer = 0.0f;
		_cancelTimer = 0.0f;

		// initialize the video object to use the transition material
		InitializeVideo();

		// start the video
		StartVideo();

		// set up the material
		_movieTexture.sharedMaterial.SetColor("_ColorMult", Color.white);
		// The mesh stays hidden for one frame; Update reactivates it and skips UpdateVideo on that
		// frame.
		_movieTexture.gameObject.SetActive (false);

		_initializeNextFrame = true;

		_firstEnable = false;
	}

	void Update(){
		if (_initializeNextFrame)
		{
			_initializeNextFrame = false;
			_movieTexture.gameObject.SetActive(true);
		}
		else
		{
			UpdateVideo();
		}

		// check if we press any buttons
		if ((_disableOnInput && _cancelTimer >= _timeBeforeDsiableOnInput && JotunUtil.AnyButtonPressed(true)) || !IsVideoPlaying())
		{
			// Reached on input only once _cancelTimer reaches _timeBeforeDsiableOnInput (3 s by
			// default), or when the movie is not playing. With _loopVideo set the movie keeps
			// playing, so only input ends it.
			JotunUtil.MusicManager.StopMusic(_music, _music._musicLayer);
			_isEnding = true;
		}

		// attempt fading
		if (_isEnding)
		{
			// The t value runs from 0 to 1 over _fadeTime, taking the multiplier from opaque white
			// to white with zero alpha.
			_movieTexture.sharedMaterial.SetColor("_ColorMult", Color.Lerp(Color.white, _endColor, _timer / _fadeTime));

			if (_timer >= _fadeTime)
			{
				StopVideo();
				// The next activation runs OnEnable again, which resets both timers and restarts
				// the movie.
				gameObject.SetActive(false);
			}

			_timer += Time.deltaTime;
		}

		_cancelTimer += Time.deltaTime;
	}

	void OnDestroy()
	{
		if (IsVideoPlaying())
		{
			StopVideo();
		}
	}

	void InitializeVideo()
	{
		_movieTexture.material = _transitionVideoMaterial;
	}

	void StartVideo()
	{
		// play the video
		((MovieTexture)_movieTexture.material.mainTexture).loop = _loopVideo;
		((MovieTexture)_movieTexture.material.mainTexture).Play();
	}

	void UpdateVideo()
	{
	}

	void StopVideo()
	{
		((MovieTexture)_movieTexture.material.mainTexture).Stop();
	}

	bool IsVideoPlaying()
	{
		return ((MovieTexture)_movieTexture.material.mainTexture).isPlaying;
	}

	System.Collections.IEnumerator CallPluginAtEndOfFrames()
	{
		while (_issuePluginEvent)
		{
			// Wait until all frame rendering is done
			yield return new WaitForEndOfFrame();
		}
	}

	void OnPlaybackFinish()
	{
		_hardwareVideoPlaying = false;
	}
}

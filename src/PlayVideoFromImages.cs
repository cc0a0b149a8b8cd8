/*
 * Plays an image sequence loaded from a Resources folder as a sprite animation with audio, and
 * blocks game input until this object is destroyed. Frames follow elapsed time. When the sequence
 * runs out or any button is pressed, the sprite, the optional backdrop and the audio fade out over
 * _fadeTime, and then the object destroys itself.
 */
using UnityEngine;

public class PlayVideoFromImages : MonoBehaviour 
{
    public string _folderName;
    public int _framerate = 24;
    public float _fadeTime = 2.0f;

    public float _audioStart = 1.0f;

    public SpriteRenderer _blackBackground;

    private Sprite[] _textures;
    private int _currentIndex = 0;
    private SpriteRenderer _renderer;
    private float _timer = 0.0f;

    private bool _isEnding = false;

    private Color _backgroundEndColor = Color.black;
    private Color _endColor = Color.white;

    void Start()
    {
        _textures = Resources.LoadAll<Sprite>(_folderName);
        _renderer = GetComponent<SpriteRenderer>();

        _endColor.a = 0.0f;
        _backgroundEndColor.a = 0.0f;

        GetComponent<AudioSource>().PlayDelayed(_audioStart);
        // Input is disabled here and enabled again in OnDestroy, so this disable is matched even
        // when the video is skipped.
        JotunUtil.Input.SetEnabled(false);
    }

    void OnDestroy()
    {
        JotunUtil.Input.SetEnabled(true);
    }

    void Update()
    {
        if (!_isEnding)
        {
            // The frame index is elapsed time times the framerate: at 24 fps and 0.5 s, 0.5/(1/24)
            // = 12.
            _currentIndex = (int)(_timer / (1.0f / _framerate));

            if (JotunUtil.AnyButtonPressed(true))
            {
                _currentIndex = _textures.Length;
            }

            if (_currentIndex < _textures.Length)
            {
                Sprite image = _textures[_currentIndex];
                _renderer.sprite = image;
            }
            else
            {
                _isEnding = true;
                // The timer restarts so that the fade below begins at zero on this same frame.
                _timer = 0.0f;
            }
        }

        if (_isEnding)
        {
            if (_timer < _fadeTime)
            {
                if(_blackBackground != null)
                {
                    _blackBackground.color = Color.Lerp(Color.black, _backgroundEndColor, _timer / _fadeTime);
                }
                
                _renderer.color = Color.Lerp(Color.white, _endColor, _timer / _fadeTime);
                GetComponent<AudioSource>().volume = Mathf.Lerp(1.0f, 0.0f, _timer / _fadeTime);
            }
            else
            {
                Destroy(gameObject);
            }
        }

        _timer += Time.deltaTime;
    }
}

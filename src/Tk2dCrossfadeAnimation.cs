/*
 * Cycles through every sprite in the first sprite's collection by crossfading two sprites. Over
 * each _fadeTime the first sprite fades out while the second fades in, and then both advance one
 * frame. The starting timer is random, and an optional fade-in scales both alphas up from zero
 * over _fadeInTime.
 */
using UnityEngine;

public class Tk2dCrossfadeAnimation : MonoBehaviour
{
	public tk2dSprite _firstSprite;
	public tk2dSprite _secondSprite;
	public float _fadeTime = 1f;
	public float _fadeInTime;
	private Color _initialColor;
	private Color _finalColor;
	private int _nextIndex;
	private float _fadeTimer;
	private float _fadeInTimer;

	private void
	Reset()
	{
		tk2dSprite[] sprites = GetComponentsInChildren<tk2dSprite>();
		if (sprites.Length >= 2)
		{
			_firstSprite = sprites[0];
			_secondSprite = sprites[1];
		}
	}

	private void
	Start()
	{
		_initialColor = _firstSprite.color;
		_finalColor = _initialColor;
		_finalColor.a = 0f;
		_fadeTimer = Random.value * _fadeTime * _firstSprite.Collection.spriteDefinitions.Length;
		_firstSprite.gameObject.SetActive(true);
		_secondSprite.gameObject.SetActive(true);
		// Update runs once here so colors are applied before the first frame, and ChangeIndex then
		// sets the next pair.
		Update();
		ChangeIndex();
	}

	private void
	Update()
	{
		_fadeTimer += Time.deltaTime;
		if (_fadeTimer > _fadeTime)
		{
			ChangeIndex();
			_fadeTimer -= _fadeTime;
		}
		Color	firstColor = Color.Lerp(_initialColor, _finalColor, _fadeTimer / _fadeTime);
		Color	secondColor = Color.Lerp(_finalColor, _initialColor, _fadeTimer / _fadeTime);
		if (_fadeInTimer < _fadeInTime)
		{
			// During the fade-in, both alphas are scaled by the elapsed fraction of _fadeInTime.
			firstColor.a *= _fadeInTimer / _fadeInTime;
			secondColor.a *= _fadeInTimer / _fadeInTime;
			_fadeInTimer += Time.deltaTime;
		}
		_firstSprite.color = firstColor;
		_secondSprite.color = secondColor;
	}

	private void
	ChangeIndex()
	{
		// The second sprite shows the following index, wrapping around: with 4 definitions the
		// pairs run 0-1, 1-2, 2-3, 3-0.
		_firstSprite.SetSprite(_nextIndex % _firstSprite.Collection.spriteDefinitions.Length);
		_secondSprite.SetSprite((_nextIndex + 1) % _firstSprite.Collection.spriteDefinitions.Length);
		_nextIndex++;
		if (_nextIndex >= _firstSprite.Collection.spriteDefinitions.Length)
		{
			_nextIndex = 0;
		}
	}
}

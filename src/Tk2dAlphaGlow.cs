/*
 * Pulses the alpha of the listed sprites between _minAlpha and _maxAlpha, leaving their RGB
 * unchanged. One full climb takes 1 / _glowRate seconds.
 */
using UnityEngine;

public class Tk2dAlphaGlow : MonoBehaviour
{
	public tk2dSprite[] _animatedSprites;
	public float _minAlpha = 0.5f;
	public float _maxAlpha = 1f;
	public float _glowRate = 1f;
	public float _startingValue = -1f;
	private float _glowTimer;

	private void
	Start()
	{
		if (_startingValue >= 0f)
		{
			// A non-negative _startingValue sets the phase: with min 0.5, max 1 and start 0.75, t
			// is 0.5. The timer becomes 0.5 / rate, and Update then yields 0.5 + PingPong(0.25,
			// 0.5) = 0.75.
			_startingValue = Mathf.Clamp(_startingValue, _minAlpha, _maxAlpha);
			float	t = (_startingValue - _minAlpha) / (_maxAlpha - _minAlpha);
			_glowTimer = t / _glowRate;
		}
	}

	private void
	Update()
	{
		float	d = _maxAlpha - _minAlpha;
		float	alpha = _minAlpha + Mathf.PingPong(_glowTimer * _glowRate * d, d);
		foreach (tk2dSprite sprite in _animatedSprites)
		{
			sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, alpha);
		}
		_glowTimer += Time.deltaTime;
	}
}

using UnityEngine;

/// <summary>
/// Scrolls the texture of this object's renderer at _uvAnimationRate (texture widths a second),
/// scaled by a modifier that effects change at run time.
/// </summary>
public class AnimateUV : MonoBehaviour
{
	public Vector2 _uvAnimationRate = new Vector2(1.0f, 0.0f);
	private float _rateModifier = 1.0f;
	private Vector2 _uvOffset;

	private void LateUpdate()
	{
		Renderer uvRenderer = GetComponent<Renderer>();
		if (uvRenderer != null && uvRenderer.material != null)
		{
			_uvOffset += _uvAnimationRate * _rateModifier * Time.deltaTime;
			uvRenderer.material.mainTextureOffset = _uvOffset;
		}
	}

	public void ChangeAnimationRateModifier(float modifier)
	{
		_rateModifier = modifier;
	}
}

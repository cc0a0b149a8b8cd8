using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Front end for fading out a gameobject and later destroy it once the
/// fade is completed. 
/// It is supposed to be on the same root of the gameobject it is trying to fade
/// multiple sprites component are supported. You can also set a delay
/// before the fade start from when the object is enabled.
/// Eg.
/// John is supposed to start dying when he runs out of health
/// his death is a 5 second animation
/// You want his body to remain on screen for 30 seconds after he start dying then
/// disappear in the next 2 seconds
/// In that case you put this script on John's root, set TimeBeforeFade to 35
/// set Fade time to 2 seconds, fade and destroy will let his animation finish,
/// then leave his corpse on screen for 30 seconds, then his corpse will fade for 2 seconds
/// when the fadetime is done, this will destroy John
/// Add this as MetaEvent and chain a wait after it so that up until fade&destroy is complete
/// meta events that follows will have to wait before they start.
/// </summary>
public class FadeAndDestroy : SequentiableBehaviour {
	/// <summary>
	/// Must not be zero; otherwise the lerp factor becomes a division by zero.
	/// </summary>
	public float _fadeTime;
	public float _timeBeforeFade;
	public GameObject _target;
	/// <summary>
	/// One entry per sprite, laid out in this order: tk2d sprites, then SpriteRenderers, then plain
	/// meshes. LateUpdate walks them in the same order.
	/// </summary>
	List<Color> _initialColors= new List<Color>();
	List<Color> _finalColors = new List<Color>();
	tk2dBaseSprite[] _tk2dSprites;
	SpriteRenderer[] _spriteRenderers;
	MeshFilter[] _meshFilters;
	float _fadeTimer;



	void Start()
	{
		_fadeTimer = 0;
		_tk2dSprites = _target.GetComponentsInChildren<tk2dBaseSprite>();
		_spriteRenderers = _target.GetComponentsInChildren<SpriteRenderer>();
		_meshFilters = _target.GetComponentsInChildren<MeshFilter>();
		// tk2d sprites already manage their own mesh, so their MeshFilters are left out to avoid
		// fading them twice.
		_meshFilters = _meshFilters.Where(p => p.GetComponent<tk2dBaseSprite>() == null).ToArray();
		foreach (var sprite in _tk2dSprites)
		{
			_initialColors.Add(sprite.color);
			Color newColor = sprite.color;
			newColor.a = 0;
			_finalColors.Add(newColor);
		}
		foreach (var sprite in _spriteRenderers)
		{
			_initialColors.Add(sprite.color);
			Color newColor = sprite.color;
			newColor.a = 0;
			_finalColors.Add(newColor);
		}
		for (int j = 0; j < _meshFilters.Length; j++)
		{
			// Meshes without vertex colors start fading from white.
			Color newColor = _meshFilters[j].mesh.colors.Length > 0 ? _meshFilters[j].mesh.colors[0] : Color.white;
			_initialColors.Add(newColor);
			newColor.a = 0;
			_finalColors.Add(newColor);
		}
	}

	private void OnDestroy()
	{
		_initialColors.Clear();
		_finalColors.Clear();
		_tk2dSprites = null;
		_spriteRenderers = null;
		_meshFilters = null;
	}

	protected virtual void LateUpdate()
	{
		// Example: with a delay of 35 and a fade of 2, sprites are untouched until t=35, reach
		// alpha 0 at t=37, and the target is destroyed on the frame after that.
		if(_fadeTimer<_timeBeforeFade+_fadeTime)
		{
			_fadeTimer += Time.deltaTime;
			// The fade factor can go a little past 1 on the last frame; Color.Lerp clamps it.
			if (_fadeTimer>_timeBeforeFade)
			{

				int index = 0;
				foreach (var sprite in _tk2dSprites)
				{
					sprite.color = Color.Lerp(_initialColors[index], _finalColors[index], (_fadeTimer
						- _timeBeforeFade) / _fadeTime);
					index++;
				}
				foreach (var renderer in _spriteRenderers)
				{
					renderer.color = Color.Lerp(_initialColors[index], _finalColors[index], (_fadeTimer
						- _timeBeforeFade) / _fadeTime);
					index++;
				}
				foreach (var meshFilter in _meshFilters)
				{
					// The index is advanced inside the call, after the initial color has been
					// read, so both colors come from the same entry.
					Color32 newColor = Color.Lerp(_initialColors[index], _finalColors[index++], (_fadeTimer
						- _timeBeforeFade) / _fadeTime);

					var mesh = meshFilter.mesh;
					if (mesh != null)
					{
						Vector3[] verts = mesh.vertices;
						Color32[] newColors = new Color32[verts.Length];
						for (int j = 0; j < verts.Length; j++)
						{
							// Each vertex gets the same color, so any per-vertex coloring is
							// flattened.
							newColors[j] = newColor;
						}
						mesh.colors32 = newColors;
					}
				}
			}
		}
		else
		{
			// The sequence is ended before the target is destroyed, so chained events move on.
			EndSequence();
			Destroy(_target);
		}
	}
}

// Stand-in for the tk2d 2D Toolkit plug-in.
using System.Collections.Generic;
using UnityEngine;

// Sprites of the makers' modified tk2d: art is blank, so a sprite is its state plus the colour written to its mesh.
public class tk2dBaseSprite : MonoBehaviour
{
	public enum Anchor { LowerLeft, LowerCenter, LowerRight, MiddleLeft, MiddleCenter, MiddleRight, UpperLeft, UpperCenter }

	private Color _color = Color.white;
	private readonly List<Color> _baseColors = new List<Color>();
	private Tk2dColorManager _manager;
	private Renderer _renderer;

	public Vector3 scale { get; set; } = new Vector3(1f, 1f, 1f);
	public bool FlipX { get; set; }
	public bool FlipY { get; set; }
	public tk2dSpriteCollectionData Collection { get; private set; }
	public int spriteId { get; private set; }
	// The colour last written to the mesh: color, passed through the object's Tk2dColorManager while it is enabled.
	public Color meshColor { get; private set; } = Color.white;

	public Color color
	{
		get => _color;
		set
		{
			_color = value;
			WriteColor();
		}
	}

	// Top of the base colour stack, white when it is empty.
	public Color baseColor => _baseColors.Count == 0 ? Color.white : _baseColors[_baseColors.Count - 1];

	public tk2dSpriteDefinition CurrentSprite
	{
		get
		{
			tk2dSpriteDefinition[] definitions = Collection != null ? Collection.spriteDefinitions : null;
			return definitions != null && spriteId >= 0 && spriteId < definitions.Length ? definitions[spriteId] : null;
		}
	}

	public Renderer CachedRenderer
	{
		get
		{
			if (_renderer == null)
			{
				_renderer = GetComponent<Renderer>();
				if (_renderer == null)
				{
					_renderer = gameObject.AddComponent<MeshRenderer>();
				}
			}
			return _renderer;
		}
	}

	// The colour manager on this object, which is handed this sprite when found.
	private Tk2dColorManager Manager
	{
		get
		{
			if (_manager == null)
			{
				_manager = GetComponent<Tk2dColorManager>();
				if (_manager != null)
				{
					_manager._sprite = this;
				}
			}
			return _manager;
		}
	}

	private void Awake()
	{
		_ = CachedRenderer;
		WriteColor();
	}

	// Again at Start, for a manager added after the sprite.
	private void Start() => WriteColor();

	private void WriteColor()
	{
		Tk2dColorManager manager = Manager;
		meshColor = manager != null && manager.enabled ? manager.ModifyColor(_color) : _color;
	}

	public void SetSprite(int newSpriteId) => spriteId = newSpriteId;

	public void SetSprite(tk2dSpriteCollectionData newCollection, int newSpriteId)
	{
		Collection = newCollection;
		spriteId = newSpriteId;
	}

	// Local bounds of a unit quad scaled by scale.
	public Bounds GetUntrimmedBounds()
	{
		Bounds bounds = new Bounds();
		bounds.center = new Vector3(0f, 0f, 0f);
		bounds.extents = new Vector3(Mathf.Abs(scale.x) * 0.5f, Mathf.Abs(scale.y) * 0.5f, 0f);
		return bounds;
	}

	public void AddBaseColor(Color color)
	{
		_baseColors.Add(color);
		BaseColorChanged();
	}

	// Removes the last entry equal to color.
	public void RemoveBaseColor(Color color)
	{
		for (int i = _baseColors.Count - 1; i >= 0; i--)
		{
			if (_baseColors[i] == color)
			{
				_baseColors.RemoveAt(i);
				BaseColorChanged();
				return;
			}
		}
	}

	// The manager eases color toward the new base colour.
	private void BaseColorChanged()
	{
		if (Manager != null)
		{
			_manager.enabled = true;
		}
		WriteColor();
	}
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dClippedSprite : tk2dBaseSprite
{
	public Vector2 clipBottomLeft { get; set; }
	public Vector2 clipTopRight { get; set; } = new Vector2(1f, 1f);
}

public class tk2dSpriteDefinition
{
	public string name;
}

public class tk2dSpriteCollectionData : MonoBehaviour
{
	public string spriteCollectionName;
	public tk2dSpriteDefinition[] spriteDefinitions = new tk2dSpriteDefinition[0];

	public int GetSpriteIdByName(string name, int defaultValue)
	{
		for (int i = 0; spriteDefinitions != null && i < spriteDefinitions.Length; i++)
		{
			if (spriteDefinitions[i] != null && spriteDefinitions[i].name == name)
			{
				return i;
			}
		}
		return defaultValue;
	}
}

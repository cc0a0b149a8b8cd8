// Stand-in for the engine rendering, camera, audio, screen and settings types (UnityEngine).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		static readonly List<string> sortingLayers = new List<string> { "Default" };
		Material _material;
		bool _instanced;

		public bool enabled { get; set; } = true;
		public int sortingLayerID { get; set; }
		public int sortingOrder { get; set; }

		public string sortingLayerName
		{
			get => sortingLayerID >= 0 && sortingLayerID < sortingLayers.Count ? sortingLayers[sortingLayerID] : "";
			set
			{
				// Here the ID is the layer's index in this list, and an unknown name is added as a
				// new layer; in Unity the sorting layers are fixed in the project settings and
				// their IDs are not indices.
				int id = sortingLayers.IndexOf(value ?? "Default");
				if (id < 0)
				{
					id = sortingLayers.Count;
					sortingLayers.Add(value);
				}
				sortingLayerID = id;
			}
		}

		// The first read makes a copy that belongs to this renderer, as the engine does.
		public Material material
		{
			get
			{
				if (!_instanced && _material != null)
				{
					_material = new Material(_material);
					_instanced = true;
				}
				return _material;
			}
			set => sharedMaterial = value;
		}

		public Material sharedMaterial
		{
			get => _material;
			set
			{
				_material = value;
				_instanced = false;
			}
		}

		// World box: a mesh's vertices through the transform, otherwise a unit box scaled like the object.
		public Bounds bounds
		{
			get
			{
				MeshFilter filter = this is MeshRenderer ? GetComponent<MeshFilter>() : null;
				Vector3[] v = filter != null && filter.sharedMesh != null ? filter.sharedMesh.vertices : new Vector3[0];
				if (v.Length == 0)
				{
					Vector3 s = transform.lossyScale;
					return new Bounds { center = transform.position, extents = new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)) * 0.5f };
				}
				for (int i = 0; i < v.Length; i++)
				{
					v[i] = transform.TransformPoint(v[i]);
				}
				return Mesh.BoundsOf(v);
			}
		}

		internal static void ResetState()
		{
			sortingLayers.RemoveRange(1, sortingLayers.Count - 1);
		}
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class MeshRenderer : Renderer
	{
	}

	public sealed class MeshFilter : Component
	{
		Mesh _mesh;
		bool _instanced;

		// The first read makes a copy that belongs to this filter (a new mesh if there is none), as the engine does.
		public Mesh mesh
		{
			get
			{
				if (!_instanced)
				{
					_mesh = _mesh == null ? new Mesh() : _mesh.Copy();
					_instanced = true;
				}
				return _mesh;
			}
			set => sharedMesh = value;
		}

		public Mesh sharedMesh
		{
			get => _mesh;
			set
			{
				_mesh = value;
				_instanced = false;
			}
		}
	}

	public sealed class Mesh : Object
	{
		Vector3[] _vertices = new Vector3[0];
		Vector2[] _uv = new Vector2[0];
		Color[] _colors = new Color[0];
		int[] _triangles = new int[0];

		public Mesh()
		{
		}

		// Arrays are copied in and out, as the engine does.
		public Vector3[] vertices
		{
			get => (Vector3[])_vertices.Clone();
			set
			{
				_vertices = (Vector3[])value.Clone();
				RecalculateBounds();
			}
		}

		public Vector2[] uv { get => (Vector2[])_uv.Clone(); set => _uv = (Vector2[])value.Clone(); }
		/// <summary>
		/// Assigning triangles leaves bounds as they were in this stub, while Unity recalculates
		/// the bounds on that assignment; here only setting vertices does.
		/// </summary>
		public int[] triangles { get => (int[])_triangles.Clone(); set => _triangles = (int[])value.Clone(); }
		public Bounds bounds { get; set; }

		// Empty when the mesh has no vertex colours, as in the engine.
		public Color[] colors { get => (Color[])_colors.Clone(); set => _colors = (Color[])value.Clone(); }

		/// <summary>
		/// Write-only in this stub; Unity's colors32 can also be read.
		/// </summary>
		public Color32[] colors32
		{
			set => _colors = Array.ConvertAll(value, c => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f));
		}

		public void RecalculateBounds()
		{
			bounds = BoundsOf(_vertices);
		}

		// Normals are not kept: nothing reads them.
		public void RecalculateNormals()
		{
		}

		internal Mesh Copy() => new Mesh { _vertices = _vertices, _uv = _uv, _colors = _colors, _triangles = _triangles, bounds = bounds };

		internal static Bounds BoundsOf(Vector3[] points)
		{
			if (points.Length == 0)
			{
				return new Bounds();
			}
			Vector3 min = points[0], max = points[0];
			foreach (Vector3 p in points)
			{
				min = new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), Mathf.Min(min.z, p.z));
				max = new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), Mathf.Max(max.z, p.z));
			}
			return new Bounds { center = (min + max) * 0.5f, extents = (max - min) * 0.5f };
		}
	}

	public sealed class TextMesh : Component
	{
		public string text { get; set; }
		public Color color { get; set; } = Color.white;
	}

	// Orthographic only: the view is 2 * orthographicSize high and that times aspect wide, centred on the camera.
	public sealed class Camera : Behaviour
	{
		/// <summary>
		/// Fixed at 5 and read-only in this stub; in Unity it can be set.
		/// </summary>
		public float orthographicSize { get; } = 5f;
		public float aspect => (float)Screen.width / Screen.height;

		public static Camera main
		{
			get
			{
				foreach (Camera c in FindObjectsOfType<Camera>())
				{
					if (c.enabled && c.gameObject.activeInHierarchy && c.gameObject.tag == "MainCamera")
					{
						return c;
					}
				}
				return null;
			}
		}

		public Vector3 ViewportToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			float h = 2f * orthographicSize;
			return new Vector3(c.x + (p.x - 0.5f) * h * aspect, c.y + (p.y - 0.5f) * h, c.z + p.z);
		}

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			float h = 2f * orthographicSize;
			return new Vector3((p.x - c.x) / (h * aspect) + 0.5f, (p.y - c.y) / h + 0.5f, p.z - c.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 p) => ViewportToWorldPoint(new Vector3(p.x / Screen.width, p.y / Screen.height, p.z));

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = WorldToViewportPoint(p);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();

		public Material()
		{
		}

		public Material(Material source)
		{
			_colors = new Dictionary<string, Color>(source._colors);
			mainTexture = source.mainTexture;
			mainTextureOffset = source.mainTextureOffset;
		}

		public Texture mainTexture { get; set; }
		public Vector2 mainTextureOffset { get; set; }
		/// <summary>
		/// Read-only in this stub, where Unity's Material.color can also be set.
		/// </summary>
		public Color color => GetColor("_Color");

		public void SetColor(string propertyName, Color color)
		{
			_colors[propertyName] = color;
		}

		// Unset colour properties read as the shaders' default, white.
		public Color GetColor(string propertyName) => _colors.TryGetValue(propertyName, out Color c) ? c : Color.white;
	}

	public class Texture : Object
	{
	}

	// Plays for `duration` seconds of game time from Play, then stops unless it loops.
	public sealed class MovieTexture : Texture
	{
		bool _playing;
		float _start;

		public bool loop { get; set; }
		public float duration { get; set; }

		public void Play()
		{
			_playing = true;
			_start = Time.time;
		}

		public void Stop()
		{
			_playing = false;
		}

		public bool isPlaying
		{
			get
			{
				if (_playing && !loop && Time.time - _start >= duration)
				{
					_playing = false;
				}
				return _playing;
			}
		}
	}

	/// <summary>
	/// Empty in this stub: none of Unity's Sprite members such as its bounds, rect or texture.
	/// </summary>
	public sealed class Sprite : Object
	{
	}

	public sealed class Font : Object
	{
	}

	public sealed class AudioClip : Object
	{
		// Stand-in only: the clip's length in seconds; 0 means unknown (plays until stopped).
		public float length { get; set; }
	}

	public sealed class AudioSource : Behaviour
	{
		bool _playing;
		float _start;

		public float volume { get; set; } = 1f;
		public AudioClip clip { get; set; }
		public bool loop { get; set; }

		public void Play() => PlayDelayed(0f);

		public void PlayDelayed(float delay)
		{
			_playing = true;
			_start = Time.time + delay;
		}

		public void Stop()
		{
			_playing = false;
		}

		// True from the (delayed) start until Stop, or until a non-looping clip of known length has ended.
		public bool isPlaying
		{
			get
			{
				if (_playing && !loop && clip != null && clip.length > 0f && Time.time - _start >= clip.length)
				{
					_playing = false;
				}
				return _playing && Time.time >= _start;
			}
		}
	}

	public sealed class Canvas : Behaviour
	{
	}

	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
		public int refreshRate { get; set; }
	}

	public static class Screen
	{
		// The display's modes in the engine's order, by size and then refresh rate.
		static readonly Resolution[] modes = { Mode(1024, 768), Mode(1280, 720, 50), Mode(1280, 720), Mode(1366, 768), Mode(1600, 900), Mode(1920, 1080) };

		public static int width { get; private set; }
		public static int height { get; private set; }
		public static bool fullScreen { get; private set; }
		public static Resolution currentResolution { get; private set; }
		public static Resolution[] resolutions => (Resolution[])modes.Clone();

		static Screen() => ResetState();

		static Resolution Mode(int w, int h, int rate = 60) => new Resolution { width = w, height = h, refreshRate = rate };

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
			// Here currentResolution always follows the last SetResolution at 60 Hz; in Unity, in
			// windowed mode it gives the desktop's resolution.
			currentResolution = Mode(width, height);
		}

		internal static void ResetState() => SetResolution(1920, 1080, true);
	}

	public static class QualitySettings
	{
		public static int vSyncCount { get; set; } = 1;
		public static int masterTextureLimit { get; set; }

		internal static void ResetState()
		{
			vSyncCount = 1;
			masterTextureLimit = 0;
		}
	}

	/// <summary>
	/// Only ten of Unity's languages, each with the value Unity gives it.
	/// </summary>
	public enum SystemLanguage
	{
		English = 10,
		French = 14,
		German = 15,
		Icelandic = 19,
		Italian = 21,
		Japanese = 22,
		Polish = 27,
		Portuguese = 28,
		Russian = 30,
		Spanish = 34
	}
}

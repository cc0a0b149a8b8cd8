// Stand-in for the engine rendering, camera, audio, screen and settings types (UnityEngine).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled
        {
            get => default;
            set
            {
            }
        }

        public Material material
        {
            get => default;
            set
            {
            }
        }

        public Material sharedMaterial { get => default; }
        public Bounds bounds { get => default; }

        public string sortingLayerName
        {
            get => default;
            set
            {
            }
        }

        public int sortingLayerID
        {
            get => default;
            set
            {
            }
        }

        public int sortingOrder
        {
            get => default;
            set
            {
            }
        }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite
        {
            get => default;
            set
            {
            }
        }

        public Color color
        {
            get => default;
            set
            {
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public sealed class MeshFilter : Component
    {
        public Mesh mesh
        {
            get => default;
            set
            {
            }
        }

        public Mesh sharedMesh
        {
            get => default;
            set
            {
            }
        }
    }

    public sealed class Mesh : Object
    {
        public Mesh()
        {
        }

        public Vector3[] vertices
        {
            get => default;
            set
            {
            }
        }

        public Vector2[] uv
        {
            get => default;
            set
            {
            }
        }

        public Color[] colors { get => default; }

        public Color32[] colors32
        {
            get => default;
            set
            {
            }
        }

        public int[] triangles
        {
            get => default;
            set
            {
            }
        }

        public void RecalculateNormals()
        {
        }

        public void RecalculateBounds()
        {
        }
    }

    public sealed class TextMesh : Component
    {
        public string text
        {
            get => default;
            set
            {
            }
        }

        public Color color
        {
            get => default;
            set
            {
            }
        }
    }

    public sealed class Camera : Behaviour
    {
        public static Camera main { get => default; }

        public Vector3 ScreenToWorldPoint(Vector3 position) => default;
        public Vector3 ViewportToWorldPoint(Vector3 position) => default;
        public Vector3 WorldToViewportPoint(Vector3 position) => default;
    }

    public class Material : Object
    {
        public Texture mainTexture { get => default; }

        public void SetColor(string propertyName, Color color)
        {
        }
    }

    public class Texture : Object
    {
    }

    public sealed class MovieTexture : Texture
    {
        public void Play()
        {
        }

        public void Stop()
        {
        }

        public bool isPlaying { get => default; }

        public bool loop
        {
            get => default;
            set
            {
            }
        }
    }

    public sealed class Sprite : Object
    {
    }

    public sealed class Font : Object
    {
    }

    public sealed class AudioClip : Object
    {
    }

    public sealed class AudioSource : Behaviour
    {
        public float volume
        {
            get => default;
            set
            {
            }
        }

        public void PlayDelayed(float delay)
        {
        }
    }

    public sealed class Canvas : Behaviour
    {
    }

    public struct Resolution
    {
        public int width
        {
            get => default;
            set
            {
            }
        }

        public int height
        {
            get => default;
            set
            {
            }
        }

        public int refreshRate { get => default; }
    }

    public static class Screen
    {
        public static int width { get => default; }
        public static int height { get => default; }
        public static bool fullScreen { get => default; }
        public static Resolution currentResolution { get => default; }
        public static Resolution[] resolutions { get => default; }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
        }
    }

    public static class QualitySettings
    {
        public static int vSyncCount
        {
            get => default;
            set
            {
            }
        }

        public static int masterTextureLimit
        {
            get => default;
            set
            {
            }
        }
    }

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

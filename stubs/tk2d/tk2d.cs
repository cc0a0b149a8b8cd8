// Stand-in for the tk2d 2D Toolkit plug-in.
using System;
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
    public enum Anchor
    {
        LowerLeft,
        LowerCenter,
        LowerRight,
        MiddleLeft,
        MiddleCenter,
        UpperLeft
    }

    public Color color
    {
        get => default;
        set
        {
        }
    }

    public Vector3 scale
    {
        get => default;
        set
        {
        }
    }

    public bool FlipX
    {
        get => default;
        set
        {
        }
    }

    public bool FlipY
    {
        get => default;
        set
        {
        }
    }

    public tk2dSpriteCollectionData Collection { get => default; }
    public int spriteId { get => default; }
    public tk2dSpriteDefinition CurrentSprite { get => default; }
    public Renderer CachedRenderer { get => default; }

    public void SetSprite(int newSpriteId)
    {
    }

    public void SetSprite(tk2dSpriteCollectionData newCollection, int newSpriteId)
    {
    }

    public Bounds GetUntrimmedBounds() => default;
    // non-stock additions seen in the calling code
    public Color baseColor { get => default; }

    public void AddBaseColor(Color color)
    {
    }

    public void RemoveBaseColor(Color color)
    {
    }
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dClippedSprite : tk2dBaseSprite
{
    public Vector2 clipBottomLeft
    {
        get => default;
        set
        {
        }
    }

    public Vector2 clipTopRight
    {
        get => default;
        set
        {
        }
    }
}

public class tk2dSpriteDefinition
{
    public string name;
}

public class tk2dSpriteCollectionData : MonoBehaviour
{
    public string spriteCollectionName;
    public tk2dSpriteDefinition[] spriteDefinitions;
    public int GetSpriteIdByName(string name, int defaultValue) => 0;
}

public class tk2dSpriteAnimationFrame
{
}

public class tk2dSpriteAnimationClip
{
    public string name;
    public tk2dSpriteAnimationFrame[] frames;
    public float fps;
    public tk2dSpriteAnimationClip()
    {
    }

    public void CopyFrom(tk2dSpriteAnimationClip source)
    {
    }
}

public class tk2dSpriteAnimation : MonoBehaviour
{
    public tk2dSpriteAnimationClip[] clips;
}

public class tk2dSpriteAnimator : MonoBehaviour
{
    public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;
    public tk2dSpriteAnimation Library { get => default; }
    public tk2dSpriteAnimationClip DefaultClip { get => default; }
    public tk2dSpriteAnimationClip CurrentClip { get => default; }
    public int CurrentFrame { get => default; }

    public float ClipFps
    {
        get => default;
        set
        {
        }
    }

    public bool IsPlaying(tk2dSpriteAnimationClip clip) => false;
    public void Play(string name)
    {
    }

    public void Play(tk2dSpriteAnimationClip clip)
    {
    }

    public void PlayFromFrame(int frame)
    {
    }

    public void PlayFromFrame(string name, int frame)
    {
    }

    public void PlayFromFrame(tk2dSpriteAnimationClip clip, int frame)
    {
    }
}

public class tk2dCamera : MonoBehaviour
{
    public float ZoomFactor { get => default; }
}

public class tk2dCameraAnchor : MonoBehaviour
{
    public tk2dBaseSprite.Anchor AnchorPoint { get => default; }

    public Vector2 AnchorOffsetPixels
    {
        get => default;
        set
        {
        }
    }

    public Camera AnchorCamera
    {
        get => default;
        set
        {
        }
    }

    public void ForceUpdateTransform()
    {
    }

    protected bool _isChildOfCamera;
}
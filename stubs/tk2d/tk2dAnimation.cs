// Stand-in for the tk2d 2D Toolkit plug-in: animation clips, the clip library and the sprite animator.
using System;
using UnityEngine;

public class tk2dSpriteAnimationFrame
{
	public tk2dSpriteCollectionData spriteCollection;
	public int spriteId;
	public bool triggerEvent;
	public string eventInfo = "";

	public tk2dSpriteAnimationFrame Copy() => (tk2dSpriteAnimationFrame)MemberwiseClone();
}

public class tk2dSpriteAnimationClip
{
	public enum WrapMode { Loop, Once }

	public string name = "";
	public tk2dSpriteAnimationFrame[] frames = new tk2dSpriteAnimationFrame[0];
	public float fps = 30f;
	public WrapMode wrapMode = WrapMode.Loop;

	public tk2dSpriteAnimationClip()
	{
	}

	// frameCount frames showing sprite ids firstSpriteId, firstSpriteId + 1, ... of the sprite's current collection.
	public tk2dSpriteAnimationClip(string name, float fps, WrapMode wrapMode, int frameCount, int firstSpriteId = 0)
	{
		this.name = name;
		this.fps = fps;
		this.wrapMode = wrapMode;
		frames = new tk2dSpriteAnimationFrame[frameCount];
		for (int i = 0; i < frameCount; i++)
		{
			frames[i] = new tk2dSpriteAnimationFrame { spriteId = firstSpriteId + i };
		}
	}

	// Marks a frame as raising AnimationEventTriggered with eventInfo info.
	public tk2dSpriteAnimationClip SetEvent(int frame, string info)
	{
		frames[frame].triggerEvent = true;
		frames[frame].eventInfo = info;
		return this;
	}

	public void CopyFrom(tk2dSpriteAnimationClip source)
	{
		name = source.name;
		fps = source.fps;
		wrapMode = source.wrapMode;
		frames = Array.ConvertAll(source.frames, f => f.Copy());
	}
}

public class tk2dSpriteAnimation : MonoBehaviour
{
	public tk2dSpriteAnimationClip[] clips = new tk2dSpriteAnimationClip[0];

	public int GetClipIdByName(string name) => clips == null ? -1 : Array.FindIndex(clips, c => c != null && c.name == name);

	public tk2dSpriteAnimationClip GetClipByName(string name)
	{
		int id = GetClipIdByName(name);
		return id < 0 ? null : clips[id];
	}
}

// Advances ClipFps frames a second; a once clip of N frames ends N / ClipFps seconds after frame 0.
public class tk2dSpriteAnimator : MonoBehaviour
{
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> AnimationEventTriggered;
	public int defaultClipId;
	public bool playAutomatically;
	private tk2dBaseSprite _sprite;
	// Frames elapsed since frame 0, the unwrapped index of the last frame shown, and a count of plays.
	private float _time;
	private int _reached;
	private int _plays;

	public tk2dSpriteAnimation Library { get; set; }
	public tk2dSpriteAnimationClip CurrentClip { get; private set; }
	public int CurrentFrame { get; private set; }
	public bool Playing { get; private set; }
	public float ClipFps { get; set; }

	public tk2dSpriteAnimationClip DefaultClip
	{
		get
		{
			tk2dSpriteAnimationClip[] clips = Library != null ? Library.clips : null;
			return clips != null && defaultClipId >= 0 && defaultClipId < clips.Length ? clips[defaultClipId] : null;
		}
	}

	private int Count => CurrentClip.frames == null ? 0 : CurrentClip.frames.Length;
	private bool Once => CurrentClip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Once;
	// Whole frames elapsed (with a margin for summed float steps); the unwrapped index of the frame due now, where a once clip holds its last frame.
	private int Elapsed => (int)(_time + 0.0001f);
	private int Due => Once ? Math.Min(Elapsed, Count - 1) : Elapsed;

	public bool IsPlaying(tk2dSpriteAnimationClip clip) => Playing && clip != null && CurrentClip == clip;
	public bool IsPlaying(string name) => Playing && CurrentClip != null && CurrentClip.name == name;
	public void Play(string name) => Play(Library != null ? Library.GetClipByName(name) : null);
	public void Play(tk2dSpriteAnimationClip clip) => PlayFromFrame(clip, 0);
	public void PlayFromFrame(int frame) => PlayFromFrame(CurrentClip ?? DefaultClip, frame);
	public void PlayFromFrame(string name, int frame) => PlayFromFrame(Library != null ? Library.GetClipByName(name) : null, frame);

	// Restarts clip at frame (an unknown clip is ignored), at the clip's fps.
	public void PlayFromFrame(tk2dSpriteAnimationClip clip, int frame)
	{
		if (clip == null)
		{
			return;
		}
		CurrentClip = clip;
		ClipFps = clip.fps;
		Playing = true;
		_plays++;
		_time = Math.Max(frame, 0);
		_reached = Due - 1;
		Advance();
	}

	// Unless something was played earlier, as by another script's OnEnable.
	private void Start()
	{
		if (playAutomatically && CurrentClip == null)
		{
			Play(DefaultClip);
		}
	}

	private void Update()
	{
		if (!Playing)
		{
			return;
		}
		tk2dSpriteAnimationClip clip = CurrentClip;
		int plays = _plays;
		_time += Time.deltaTime * ClipFps;
		Advance();
		// A once clip without frames or fps ends at its first update.
		if (Playing && plays == _plays && Once && (Count == 0 || clip.fps <= 0f || Elapsed >= Count))
		{
			Playing = false;
			AnimationCompleted?.Invoke(this, clip);
		}
	}

	// Shows every frame reached since the last call and raises its event; stops if a handler plays again.
	private void Advance()
	{
		tk2dSpriteAnimationClip clip = CurrentClip;
		int plays = _plays;
		int count = Count;
		if (_sprite == null)
		{
			_sprite = GetComponent<tk2dBaseSprite>();
		}
		while (Playing && plays == _plays && count > 0 && _reached < Due)
		{
			_reached++;
			CurrentFrame = _reached % count;
			tk2dSpriteAnimationFrame frame = clip.frames[CurrentFrame];
			if (_sprite != null)
			{
				_sprite.SetSprite(frame.spriteCollection != null ? frame.spriteCollection : _sprite.Collection, frame.spriteId);
			}
			if (frame.triggerEvent)
			{
				AnimationEventTriggered?.Invoke(this, clip, CurrentFrame);
			}
		}
		if (plays == _plays && !Once && _reached >= count && count > 0)
		{
			int laps = _reached / count * count;
			_reached -= laps;
			_time -= laps;
		}
	}
}

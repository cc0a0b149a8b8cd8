// Stand-in for UnityEngine.Audio and UnityEngine.WiiU.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
	public class AudioMixerGroup : UnityEngine.Object
	{
		public AudioMixer audioMixer { get; set; }
	}

	// Exposed parameters are kept by name.
	public class AudioMixer : UnityEngine.Object
	{
		readonly Dictionary<string, float> _values = new Dictionary<string, float>();

		public bool SetFloat(string name, float value)
		{
			_values[name] = value;
			return true;
		}

		public bool GetFloat(string name, out float value) => _values.TryGetValue(name, out value);
	}
}

namespace UnityEngine.WiiU
{
	public enum AudioOutput
	{
		TV = 1,
		GAMEPAD = 2
	}

	public enum VPADResult
	{
		VPAD_READ_SUCCESS = 0
	}

	public struct GamePadState
	{
		public VPADResult gamePadErr;
		public UnityEngine.Vector2 touch;
	}

	// One shared pad whose state the host sets.
	public class GamePad
	{
		public static GamePad access { get; private set; } = new GamePad();
		public GamePadState state { get; private set; }

		// Stand-in only: what the next reads of `state` return.
		public void SetState(GamePadState newState)
		{
			state = newState;
		}

		// The stand-in pad has no rumble motor, so there is nothing to stop.
		public void StopMotor()
		{
		}

		internal static void ResetState()
		{
			access = new GamePad();
		}
	}
}

// Stand-in for UnityEngine.Audio and UnityEngine.WiiU.
namespace UnityEngine.Audio
{
    public class AudioMixerGroup : UnityEngine.Object
    {
        public AudioMixer audioMixer { get => default; }
    }

    public class AudioMixer : UnityEngine.Object
    {
        public bool SetFloat(string name, float value) => false;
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

    public class GamePad
    {
        public static GamePad access { get => default; }
        public GamePadState state { get => default; }

        public void StopMotor()
        {
        }
    }

    public static class Core
    {
        public static void printMemoryStats()
        {
        }
    }
}
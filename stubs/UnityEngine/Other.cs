// Stand-in for UnityEngine.SceneManagement, UnityEngine.Audio and UnityEngine.WiiU.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
        }

        public static UnityEngine.AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => null;
    }
}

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
// Stand-in for the engine key codes (UnityEngine.KeyCode).
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        AltGr = 313
    }
}

/*
 * Audio playback states with explicit values 0 to 3, Undefined first.
 */
namespace Steamworks {
    public enum AudioPlayback_Status {
        AudioPlayback_Undefined	= 0,
        AudioPlayback_Playing	= 1,
        AudioPlayback_Paused	= 2,
        AudioPlayback_Idle	= 3
    }
}

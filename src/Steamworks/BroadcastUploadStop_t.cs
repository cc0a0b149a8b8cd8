/*
 * Payload for Steam callback 4605, holding one broadcast upload result, in sequential 4-byte
 * packed layout.
 */
using System.Runtime.InteropServices;

namespace Steamworks {
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    [CallbackIdentity(4605)]
    public struct BroadcastUploadStop_t {
        public const int k_iCallback = 4605;
        public EBroadcastUploadResult m_eResult;
    }
}

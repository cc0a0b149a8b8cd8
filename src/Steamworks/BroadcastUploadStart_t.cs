/*
 * Field-less payload for Steam callback 4604; Size = 1 forces a one-byte native layout.
 */
using System.Runtime.InteropServices;

namespace Steamworks {
    [StructLayout(LayoutKind.Sequential, Pack = 4, Size = 1)]
    [CallbackIdentity(4604)]
    public struct BroadcastUploadStart_t {
        public const int k_iCallback = 4604;
    }
}

/*
 * Payload for Steam callback 705 holding one file signature check result, in sequential 4-byte
 * layout.
 */
using System.Runtime.InteropServices;

namespace Steamworks {
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    [CallbackIdentity(705)]
    public struct CheckFileSignature_t {
        public const int k_iCallback = 705;
        public ECheckFileSignature m_eCheckFileSignature;
    }
}

/*
 * Payload for Steam callback 210 holding one result code, in sequential 4-byte packed layout.
 */
using System.Runtime.InteropServices;

namespace Steamworks {
	[StructLayout(LayoutKind.Sequential, Pack = 4)]
	[CallbackIdentity(210)]
	public struct AssociateWithClanResult_t {
        public const int k_iCallback = 210;
		public EResult m_eResult;
	}
}

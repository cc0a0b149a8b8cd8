/*
 * Mirrors a native callback message: three ints around one pointer, packed to 4 bytes, so field
 * order matters.
 */
using System.Runtime.InteropServices;

namespace Steamworks {
	[StructLayout(LayoutKind.Sequential, Pack=4)]
	public struct CallbackMsg_t {
		public int m_hSteamUser;
		public int m_iCallback;
		public System.IntPtr m_pubParam;
		public int m_cubParam;
	}
}

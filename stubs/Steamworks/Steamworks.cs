// Stand-in for Steamworks.NET.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Steamworks
{
	[AttributeUsage(AttributeTargets.Struct, AllowMultiple = false)]
	public class CallbackIdentityAttribute : Attribute
	{
		public CallbackIdentityAttribute(int callbackNum)
		{
		}
	}

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate void SteamAPIWarningMessageHook_t(int nSeverity, System.Text.StringBuilder pchDebugText);

	public enum EResult
	{
	}

	public enum ECheckFileSignature
	{
	}

	public enum EBroadcastUploadResult
	{
	}

	public struct AppId_t
	{
		public static readonly AppId_t Invalid = new AppId_t(0xFFFFFFFF);

		public uint m_AppId;

		public AppId_t(uint value) => m_AppId = value;
	}

	// The store client is not running here: nothing to initialise, no callbacks to run.
	public static class SteamAPI
	{
		public static bool Init() => false;

		// Stand-in only: how often the host ran the client's callbacks, and whether it shut the client down.
		public static int callbacksRun { get; private set; }
		public static bool isShutDown { get; private set; }

		internal static void ResetState()
		{
			callbacksRun = 0;
			isShutDown = false;
			SteamClient.warningMessageHook = null;
			SteamUserStats.achieved.Clear();
		}

		public static void Shutdown() => isShutDown = true;

		// Without an app id there is nothing to check; with one, the game would have to be relaunched through the client.
		public static bool RestartAppIfNecessary(AppId_t unOwnAppID) => unOwnAppID.m_AppId != AppId_t.Invalid.m_AppId;

		public static void RunCallbacks() => callbacksRun++;
	}

	public static class SteamClient
	{
		public static SteamAPIWarningMessageHook_t warningMessageHook { get; internal set; }

		public static void SetWarningMessageHook(SteamAPIWarningMessageHook_t pFunction) => warningMessageHook = pFunction;
	}

	// Achievements are kept in memory.
	public static class SteamUserStats
	{
		internal static readonly HashSet<string> achieved = new HashSet<string>();

		public static bool RequestCurrentStats() => true;

		public static bool SetAchievement(string pchName)
		{
			achieved.Add(pchName);
			return true;
		}

		public static bool StoreStats() => true;

		public static bool GetAchievement(string pchName, out bool pbAchieved)
		{
			pbAchieved = achieved.Contains(pchName);
			return true;
		}

		public static bool ResetAllStats(bool bAchievementsToo)
		{
			if (bAchievementsToo)
			{
				achieved.Clear();
			}
			return true;
		}
	}

	// The native library's checks: there is no native library to mismatch.
	public static class Packsize
	{
		public static bool Test() => true;
	}

	public static class DllCheck
	{
		public static bool Test() => true;
	}
}

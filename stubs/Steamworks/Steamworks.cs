// Stand-in for Steamworks.NET.
using System;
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
        public uint m_AppId;
        public AppId_t(uint value)
        {
            m_AppId = value;
        }

        public static readonly AppId_t Invalid = new AppId_t(0);
    }

    public static class SteamAPI
    {
        public static bool Init() => false;
        public static void Shutdown()
        {
        }

        public static bool RestartAppIfNecessary(AppId_t unOwnAppID) => false;
        public static void RunCallbacks()
        {
        }
    }

    public static class SteamClient
    {
        public static void SetWarningMessageHook(SteamAPIWarningMessageHook_t pFunction)
        {
        }
    }

    public static class SteamUserStats
    {
        public static bool RequestCurrentStats() => false;
        public static bool SetAchievement(string pchName) => false;
        public static bool StoreStats() => false;
        public static bool ResetAllStats(bool bAchievementsToo) => false;
    }

    public static class Packsize
    {
        public static bool Test() => false;
    }

    public static class DllCheck
    {
        public static bool Test() => false;
    }
}
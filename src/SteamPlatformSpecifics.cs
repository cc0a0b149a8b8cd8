using UnityEngine;
using UnityEngine.UI;
using Steamworks;
using System.Text;

/// <summary>
/// Desktop-store implementation of IPlatformSpecifics; only init, shutdown, callbacks and
/// achievements do real work, the rest return fixed values.
/// </summary>
public class SteamPlatformSpecifics : IPlatformSpecifics
{
    // make sure, that you use total the same callback as it was registered by SteamClient.SetWarningMessageHook
    private SteamAPIWarningMessageHook_t m_SteamAPIWarningMessageHook;

    // callback for debug text emitted by steamworks
    private static void SteamAPIDebugTextHook(int nSeverity, StringBuilder pchDebugText)
    {
        Debug.LogWarning(pchDebugText);
    }

    /// <summary>
    /// Returns false and quits when the store client asks for a relaunch or the native library is
    /// missing; a failed SteamAPI.Init still lets the game proceed.
    /// </summary>
    public bool Initialize()
    {
        // Safety check so that we don't crash if the staticly generated NativeMethods struct +
        // the actual C++ dll don't match.
        // We have to use Debug.Log because this can be called from a separate thread.
        if (!Packsize.Test())
        {
            // Only logged, not fatal, so startup continues even with mismatched binaries.
            Debug.LogError("[Steamworks.NET] Packsize Test returned false, the wrong version of Steamworks.NET is being run in this platform.", null);
        }

        if (!DllCheck.Test())
        {
            Debug.LogError("[Steamworks.NET] DllCheck Test returned false, One or more of the Steamworks binaries seems to be the wrong version.", null);
        }

        try
        {
            // If Steam is not running or the game wasn't started through Steam, SteamAPI_RestartAppIfNecessary starts the
            // Steam client and also launches this game again if the User owns it. This can act as a rudimentary form of DRM.

            // Once you get a Steam AppID assigned by Valve, you need to replace AppId_t.Invalid with it and
            // remove steam_appid.txt from the game depot. eg: "(AppId_t)480" or "new AppId_t(480)".
            // See the Valve documentation for more information: https://partner.steamgames.com/documentation/drm#FileSystem
            if (SteamAPI.RestartAppIfNecessary(AppId_t.Invalid))
            {
                // The store relaunches the game itself, so this instance must exit rather than
                // keep running alongside it.
                Application.Quit();
                return false;
            }
        }
        catch (System.DllNotFoundException e)
        { // We catch this exception here, as it will be the first occurence of it.
            Debug.LogError("[Steamworks.NET] Could not load [lib]steam_api.dll/so/dylib. It's likely not in the correct location. Refer to the README for more details.\n" + e, null);

            Application.Quit();
            return false;
        }

        // Initializes the Steamworks API.
        // If this returns false then this indicates one of the following conditions:
        // [*] The Steam client isn't running. A running Steam client is required to provide implementations of the various Steamworks interfaces.
        // [*] The Steam client couldn't determine the App ID of game. If you're running your application from the executable or debugger directly then you must have a [code-inline]steam_appid.txt[/code-inline] in your game directory next to the executable, with your app ID in it and nothing else. Steam will look for this file in the current working directory. If you are running your executable from a different directory you may need to relocate the [code-inline]steam_appid.txt[/code-inline] file.
        // [*] Your application is not running under the same OS user context as the Steam client, such as a different user or administration access level.
        // [*] Ensure that you own a license for the App ID on the currently active Steam account. Your game must show up in your Steam library.
        // [*] You are running your executable with the Steam overlay injected by a third-party process.
        // [*] You're using a non-Valve provided Steam client emulator.
        // [*] Your application is not running with the same privilages as the Steam client. (ie: one is elevated and the other is not).
        // [*] Ensure the Steam client is fully updated.
        //
        // Refer to the SDK documentation for more information. https://partner.steamgames.com/documentation/getting_started
        if (!SteamAPI.Init())
        {
            // ReadyToProceed is called on both success and failure so the platform manager never
            // waits forever on a missing client.
            PlatformManager.Instance.ReadyToProceed();
            return false;
        }

        // Stats must be requested before achievements can be set; results arrive through
        // RunCallbacks in Update.
        SteamUserStats.RequestCurrentStats();

        PlatformManager.Instance.ReadyToProceed();
        return true;
    }

    public void OnFrameLateInitialize()
    {

    }

    public void Enable()
    {
        // The delegate is kept in a field so the native side never holds a collected delegate; the
        // null check registers it only once however often Enable runs.
        if (m_SteamAPIWarningMessageHook == null)
        {
            m_SteamAPIWarningMessageHook = new SteamAPIWarningMessageHook_t(SteamAPIDebugTextHook);
            SteamClient.SetWarningMessageHook(m_SteamAPIWarningMessageHook);
        }
    }


    public void ShutDown()
    {
        SteamAPI.Shutdown();
    }

    /// <summary>
    /// Must run every frame, or store callbacks such as the stats request result never fire.
    /// </summary>
    public void Update()
    {
        // Run Steam client callbacks
        SteamAPI.RunCallbacks();
    }

    public void AddAchievement(string achievementName)
    {
        SteamUserStats.SetAchievement(achievementName);
        // Storing right after each unlock uploads it immediately instead of batching.
        SteamUserStats.StoreStats();
    }

    public void ClearAllAchievements()
    {
        // The true argument also clears achievements, not just stats.
        SteamUserStats.ResetAllStats(true);
    }

    public void UpdateRichPresence(string stringID)
    {

    }

    public void UpdatePlatformStat(JotunStatType stat, float optionalData)
    {

    }

    public void ForceSignOutUser()
    {

    }

    public string GetGamerTag()
    {
        return "ThoraTheViking";
    }

    public void GetGamerPicture(Image image)
    {

    }

    public bool HasActiveUser()
    {
        return true;
    }

    public int GetCurrentUserId()
    {
        return -1;
    }

    public void OpenHelp()
    {

    }
}

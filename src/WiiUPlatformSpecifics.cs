/*
 * Satisfies IPlatformSpecifics without any platform calls, so PlatformManager can proceed and user
 * queries always see one signed-in user.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Wii U platform: init signals readiness at once and every other member is empty or returns a fixed
/// value.
/// </summary>
public class WiiUPlatformSpecifics : IPlatformSpecifics
{
    #region Basic Setup
    public bool Initialize()
    {
        // Readiness is reported during Initialize itself, with no later step needed.
        PlatformManager.Instance.ReadyToProceed();
        return true;
    }

    public void OnFrameLateInitialize()
    {

    }

    public void Enable()
    {

    }

    public void ShutDown()
    {
    }

    public void Update()
    {

    }
    #endregion


    public void UpdateRichPresence(string stringID)
    {

    }
    public void UpdatePlatformStat(JotunStatType stat, float optionalData)
    {

    }

    public void AddAchievement(string achievementName)
    {

    }

    public void ClearAllAchievements()
    {
     
    }


    #region User Accessors
    public string GetGamerTag()
    {
        // The same fixed tag is returned for every call.
        return "ThoraTheViking";
    }

    public void GetGamerPicture(Image image)
    {

    }

    public bool HasActiveUser()
    {
        // Always true, so callers never see a missing user.
        return true;
    }

    public int GetCurrentUserId()
    {
        // Returns a fixed -1 for every caller.
        return -1;
    }

    public void OpenHelp()
    {

    }
    #endregion

    public void ForceSignOutUser()
    {

    }
}

using UnityEngine;
using UnityEngine.UI;

/* This interface gives platform independent access to platform services
 * like users, achievements, rich presence and stats.
 */
interface IPlatformSpecifics
{                   
    //initialization that is done once when gameplay first begins
    bool Initialize();
    /// <summary>
    /// Separate from Initialize, which runs once when gameplay first begins.
    /// </summary>
    void OnFrameLateInitialize();
    //call when app is unpause to the original state
    void Enable();
    //shutting the interface
    void ShutDown();
    //the purpose of this is to listen for system events like battery level, user logoff and new user added
    void Update();
    
    //updates rich presence on platform
    void UpdateRichPresence(string stringID);
    //updates stats related to the platform, eg achievment progress
    void UpdatePlatformStat(JotunStatType stat, float optionalData);
    /// <summary>
    /// Achievements go by string name; stats above go through JotunStatType.
    /// </summary>
    void AddAchievement(string achievementName);
    /// <summary>
    /// Clears every achievement at once, unlike AddAchievement, which takes one name.
    /// </summary>
    void ClearAllAchievements();


    //Active User related stuff
    string GetGamerTag();
    /// <summary>
    /// Fills the given UI Image rather than returning a picture, so the caller supplies the Image.
    /// </summary>
    void GetGamerPicture(Image image);
    bool HasActiveUser();
    
    //Get the DataPlatform ID for the current signed in user
    int GetCurrentUserId();

    void OpenHelp();

    /*
     * This is for PS4 and PC, when the system asks the user to select the current or a new user.
     * We are forcing the current user to sign out and setting this flag to true, will cause the controller to reassigned, when the game regains focus.
     */
    void ForceSignOutUser();
}

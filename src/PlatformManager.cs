using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.WiiU;

public class PlatformManager {
    public static PlatformManager Instance => null;
    public void ReadyToProceed() {}
    public bool HasActiveUser() => false;
    public void OpenHelp() {}
    public void ForceUserSignOut() {}
    public void UpdatePlatformStat(JotunStatType stat, float optionalData) {}
    public void AddAchievement(string achievementName) {}
}

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.WiiU;

public class SaveManager {
    public static SaveManager GetInstance() => null;
    public SaveGame currentSaveGame { get; }
    public SaveOptions saveOptions { get; }
    public bool isSaveGameReady { get; }
    public void SaveGameFile(bool arg) {}
}

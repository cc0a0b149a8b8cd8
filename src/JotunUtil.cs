using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.WiiU;

public static class JotunUtil {
    public static IPlayerInput Input => null;
    public static GameObject PlayerObject => null;
    public static Pawn PlayerPawn => null;
    public static GodPowersManager GodPowerManager => null;
    public static tk2dCamera ExplorationCamera => null;
    public static Camera UICamera => null;
    public static GameObject[] JotunObjects => null;
    public static MusicManager MusicManager => null;
    public static UnityEngine.Audio.AudioMixerGroup audioMusic => null;
    public static ValhallaStatRecorder CurrentValhallaStatRecorder { get; set; }
    public static LevelSettings CurrentLevel => null;
    public static TargetLocationsManager TargetLocationsManager => null;
    public static GameObject PlayerDynamicCameraBounds => null;
    public static bool isQuitting => false;
    public static string LocalizeText(string key) => null;
    public static bool AnyButtonPressed(bool bypassDisable) => false;
    public static int GetLayerMaskFromLayer(int layer) => 0;
    public static int GetGodPowerOrder(GodPowerType type) => 0;
    public static bool IsConsole(ConsoleType type) => false;
}

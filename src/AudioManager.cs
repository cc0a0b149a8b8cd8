using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.WiiU;

public class AudioManager : MonoBehaviour {
    public void PlaySound(string soundName, AudioOutput output) {}
    public void StopLoop(string soundName) {}
    public static void ClearGlobalSoundCooldown() {}
}

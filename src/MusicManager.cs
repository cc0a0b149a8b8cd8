using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.WiiU;

public class MusicManager : MonoBehaviour {
    public UnityEngine.Audio.AudioMixerGroup _musicMixerGroup;
    public void StopMusic(ManagedMusic music, int layer) {}
}

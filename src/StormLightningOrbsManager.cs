using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.WiiU;

public class StormLightningOrbsManager : MonoBehaviour {
    public delegate void TriggeredHandler();
    public event TriggeredHandler Triggered;
}

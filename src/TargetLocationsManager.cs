using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.WiiU;

public class TargetLocationsManager : MonoBehaviour { public Vector2 GetActiveTargetLocation() => default; }

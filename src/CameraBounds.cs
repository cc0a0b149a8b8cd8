using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.WiiU;

public class CameraBounds : MonoBehaviour { protected float _cameraSpeedModifier; }

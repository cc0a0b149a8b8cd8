using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.WiiU;

public class CameraController : MonoBehaviour { public void UpdateCamera(bool arg) {} }

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.WiiU;

public class BackEventHandler : MonoBehaviour { public void Cancel(BaseEventData eventData) {} }

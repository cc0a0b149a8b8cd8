using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.WiiU;

public class ZoneWanderBehaviour : WalkBehaviour {
    protected Vector2 _targetPosition;
    protected virtual Vector2 GetNewDirection() => default;
}

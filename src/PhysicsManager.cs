using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.WiiU;

public class PhysicsManager : MonoBehaviour {
    public float totalSpeedModifier { get; }
    public void ChangeVelocityInternal(Vector2 velocity) {}
    public void ApplyInternalImpulse(Vector2 impulse) {}
}

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.WiiU;

public class BehaviourManager : MonoBehaviour {
    public delegate void BehaviourChangedHandler(BaseBehaviour newBehaviour);
    public delegate void BehaviourEventHandler(BehaviourEventType behaviourEvent);
    public event BehaviourChangedHandler BehaviourChanged;
    public event BehaviourEventHandler BehaviourEvent;
    public BaseBehaviour _lastBehaviour;
    public Vector2 lastActiveDirection { get; set; }
    public Vector2 behaviourTarget { get; set; }
    public PhysicsManager physicsManager { get; }
}

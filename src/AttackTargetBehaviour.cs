using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.WiiU;

public class AttackTargetBehaviour : AttackBehaviour {
    public ObjectTarget _targetObject;
    public float _range;
}

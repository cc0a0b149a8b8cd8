using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.WiiU;

public class CooldownBehaviour : BaseBehaviour {
    public float _cooldown;
    protected bool _isOnCooldown;
}

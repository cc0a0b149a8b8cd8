using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.WiiU;

public class AttackBehaviour : CooldownBehaviour {
    protected Pawn _pawn;
}

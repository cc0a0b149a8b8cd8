using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.WiiU;

public class ObjectTarget : MonoBehaviour {
    public virtual GameObject GetTarget() => null;
    public virtual GameObject GetClosestTarget(Transform requestSource, float maxDistance) => null;
    public GameObject GetClosestTarget(Transform requestSource) => null;
}

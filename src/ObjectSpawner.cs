using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.WiiU;

public class ObjectSpawner : MonoBehaviour {
    public delegate void SpawnedObjectHandler();
    public event SpawnedObjectHandler SpawnedObject;
    protected virtual void OnEnable() {}
    protected virtual GameObject CreateObject() => null;
    protected void SpawnObject() {}
    protected GameObject InstantiateObject(Vector3 position) => null;
}

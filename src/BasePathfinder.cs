using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.WiiU;

public class BasePathfinder : MonoBehaviour { public virtual Vector2 CalculateTargetPoint(Vector2 position, Vector2 targetPoint, Collider2D collider) => default; }

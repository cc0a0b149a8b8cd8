using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.WiiU;

public class SequentiableBehaviour : MonoBehaviour {
    public delegate void SequenceCompletedHandler(SequentiableBehaviour sequence);
    public event SequenceCompletedHandler SequenceCompleted;
    protected void EndSequence() {}
}

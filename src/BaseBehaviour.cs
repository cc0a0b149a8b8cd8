using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.WiiU;

public class BaseBehaviour : MonoBehaviour {
    public string _animationName;
    protected Vector2 _direction;
    protected Vector2 _lastActiveDirection;
    protected Rigidbody2D _rigidbody;
    protected BehaviourManager _manager;
    protected tk2dSpriteAnimator _animator;
    protected tk2dSprite _sprite;
    protected bool _isExecuting;
    public Vector2 LastActiveDirection { get; set; }
    protected virtual void Awake() {}
    protected virtual void OnEnable() {}
    protected virtual void OnDisable() {}
    public void Initiate() {}
    public void Execute() {}
    public void Terminate() {}
    public void Interrupt() {}
    protected virtual void InitiateInternal() {}
    protected virtual void ExecuteInternal() {}
    protected virtual void TerminateInternal() {}
    protected virtual void InterruptInternal() {}
    protected virtual void AnimationComplete() {}
    protected virtual void EventTriggered(string eventName, string eventArg) {}
    public virtual bool CanExecute() => false;
    public virtual bool CanBeInterrupted() => false;
    public virtual bool CanTurn() => false;
    protected void UpdateAnimation() {}
    protected void TriggerBehaviourEvent(BehaviourEventType type) {}
    protected void ChangeDirectionToDown() {}
}

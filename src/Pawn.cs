using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.WiiU;

public class Pawn : MonoBehaviour {
    public delegate void EventHandler(DamageDefine damageDefine);
    public delegate void HealthChangedHandler(float healthChange, float newHealth);
    public delegate void ReinitializedHandler();
    public event EventHandler Damaged;
    public event HealthChangedHandler HealthChanged;
    public event ReinitializedHandler Reinitialize;
    public bool _triggersCanBeDamaged;
    public float health { get; set; }
    public float maxHealth { get; set; }
    public float damage { get; set; }
    public bool isInvulnerable { get; set; }
    public Pawn pawnOwner { get; set; }
    public void ApplyDamage(DamageDefine damageDefine) {}
    public void ResetPawn() {}
    public void AddDamageModifier(float modifier) {}
    public void RemoveDamageModifier(float modifier) {}
}

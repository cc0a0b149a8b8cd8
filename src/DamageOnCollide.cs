/*
 * Deals the owning pawn's damage to other pawns entering this trigger, and serves as the base that
 * status and knockback variants reshape through CreateDamageDefine. The owner is found from the
 * rigidbody root above, in Start or on the first contact if that comes sooner. Each target's
 * highest damage since the last enable is logged, so repeated contacts only add the difference,
 * and DealtDamage fires whenever damage is applied.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;


public class DamageOnCollide : BaseOnCollide {
	/// <summary>
	/// Cleared on enable so each activation can hit the same targets again.
	/// </summary>
	private List <DealtDamageLog> _damagedPawn = new List<DealtDamageLog>();
	protected Pawn _ownerPawn;
	protected Transform _rbRoot;
	
	public delegate void DamageHandler();
	public event DamageHandler DealtDamage;
	private bool _isInitialized;
	
	protected virtual void OnEnable(){
		_damagedPawn.Clear();
	}
	private void Start(){
   		if(!_isInitialized){
			Initialize();
		}
	}
	private void OnDestroy(){
		_damagedPawn.Clear();
	}
	
	protected virtual void Initialize() {
		_rbRoot = GetComponentInParent <Rigidbody2D>().transform;
		
		_ownerPawn = _rbRoot.GetComponentInChildren <Pawn>();
		_isInitialized = true;
	}
	
	protected override void InternalRelayedOnTriggerEnter2D (Collider2D other, Collider2D self){
		if(!_isInitialized){
			Initialize();
		}
		var otherRbRoot = other.gameObject.transform.GetComponentInParent <Rigidbody2D>();
		if(otherRbRoot){
			var pawn = otherRbRoot.GetComponentInChildren <Pawn>();
			// Skips the owner itself, the owner's own owner, and trigger colliders unless the
			// target allows them.
			if(pawn != null && _ownerPawn != null && pawn != _ownerPawn && 
				(!other.isTrigger || pawn._triggersCanBeDamaged) && pawn != _ownerPawn.pawnOwner){
				
				DamageType type = DamageType.STANDARD;
				float damage = _ownerPawn.damage;
				
				// Reads the modifier from the hit collider's parent; a collider on a root has none.
				var modifier = other.transform.parent != null ? other.transform.parent.GetComponent <ModifyDamageWhenHit>() : null;
				
				DamagePawn(pawn, type, damage, modifier);
			}
		}
	}
		
	protected virtual void DamagePawn(Pawn pawn, DamageType damageType, float damage, ModifyDamageWhenHit modifier) {
		if(modifier != null) {
			damage *= modifier._damageModifier;
			damageType |= modifier._damageType;
		}
		
		var oldPawn = (from p in _damagedPawn where p.pawn == pawn select p).FirstOrDefault();
		
		// A first hit of 10 deals 10; a later hit of 15 deals only 5 and logs 15; a hit of 8 then
		// deals nothing.
		if(oldPawn == null || damage > oldPawn.damage){
			if(oldPawn == null){
				pawn.ApplyDamage(CreateDamageDefine(damageType, damage));
			}
			else {
				pawn.ApplyDamage(CreateDamageDefine(damageType, damage - oldPawn.damage));
			}
			if(DealtDamage != null){
				DealtDamage();
			}
			if(oldPawn == null){
				var log = new DealtDamageLog();
				log.pawn = pawn;
				log.damage = damage;
				_damagedPawn.Add (log);
			}
			else {
				oldPawn.damage = damage;
			}
		}
	}
	protected virtual DamageDefine CreateDamageDefine(DamageType damageType, float damage){
		return new DamageDefine(damageType, damage, (Vector2)_rbRoot.position, _ownerPawn);
	}
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Health and outgoing damage of one body; sits on a child of the body's Rigidbody2D root.
/// </summary>
public class Pawn : MonoBehaviour
{
	public delegate void EventHandler(DamageDefine damageDefine);
	public delegate void HealthChangedHandler(float healthChange, float newHealth);
	public delegate void ReinitializedHandler();

	public event EventHandler Damaged;
	public event HealthChangedHandler HealthChanged;
	public event ReinitializedHandler Reinitialize;

	public float _maxHealth = 100.0f;
	// Outgoing hit damage before modifiers.
	public float _damage = 10.0f;
	public bool _isInvulnerable;
	public bool _triggersCanBeDamaged;
	// The pawn that created this one (a projectile's or summon's owner); its hits skip it.
	public Pawn _pawnOwner;

	private float _health = -1.0f;
	private List<float> _damageModifiers = new List<float>();

	public float health
	{
		// Full until first set.
		get { return _health < 0.0f ? _maxHealth : _health; }
		set
		{
			float oldHealth = health;
			_health = Mathf.Clamp(value, 0.0f, _maxHealth);
			if (_health != oldHealth && HealthChanged != null)
			{
				HealthChanged(_health - oldHealth, _health);
			}
		}
	}

	public float maxHealth
	{
		get { return _maxHealth; }
		set
		{
			_maxHealth = value;
			if (health > value)
			{
				health = value;
			}
		}
	}

	public float damage
	{
		get
		{
			float total = _damage;
			foreach (float modifier in _damageModifiers)
			{
				total *= modifier;
			}
			return total;
		}
		set { _damage = value; }
	}

	public bool isInvulnerable { get { return _isInvulnerable; } set { _isInvulnerable = value; } }

	public Pawn pawnOwner { get { return _pawnOwner; } }

	public void ApplyDamage(DamageDefine damageDefine)
	{
		// Health is lowered before Damaged is raised, so handlers read the new value; every hit is
		// reported, including zero-damage effects and hits while invulnerable.
		if (!_isInvulnerable)
		{
			health -= damageDefine.damage;
		}
		if (Damaged != null)
		{
			Damaged(damageDefine);
		}
	}

	public void ResetPawn()
	{
		health = _maxHealth;
		if (Reinitialize != null)
		{
			Reinitialize();
		}
	}

	public void AddDamageModifier(float modifier)
	{
		_damageModifiers.Add(modifier);
	}

	public void RemoveDamageModifier(float modifier)
	{
		_damageModifiers.Remove(modifier);
	}
}

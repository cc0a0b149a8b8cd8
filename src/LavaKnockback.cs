/*
 * When enabled, hits the pawn on its parent rigidbody once with a knockback, then burns it every
 * frame with standard damage scaled by frame time.
 */
using UnityEngine;

public class LavaKnockback : MonoBehaviour
{
	public float _damage = 15.0f;
	public float _damageOverTime = 10.0f;
	public float _knockbackTime = 0.5f;
	public float _knockbackSpeed = 10.0f;
	private float[] _knockbackInfo = new float[3];
	private Rigidbody2D _rigidbody;
	private Pawn _pawn;
	private bool _shouldKnockback;

	private void Awake()
	{
		_rigidbody = GetComponentInParent<Rigidbody2D>();
		_pawn = _rigidbody.GetComponentInChildren<Pawn>();
		_knockbackInfo[0] = _knockbackSpeed;
		_knockbackInfo[1] = _knockbackTime;
		_knockbackInfo[2] = 10;
	}

	private void OnEnable()
	{
		// Re-arming here gives one knockback on each enable.
		_shouldKnockback = true;
	}

	private void Update()
	{
		if (_shouldKnockback)
		{
			_shouldKnockback = false;
			// The damage source is the point the body would reach in one second at its current
			// velocity.
			_pawn.ApplyDamage(new DamageDefine(DamageType.KNOCKBACK, _damage, _rigidbody.position + _rigidbody.velocity, _knockbackInfo, null));
		}
		_pawn.ApplyDamage(new DamageDefine(DamageType.STANDARD, _damageOverTime * Time.deltaTime, _rigidbody.position + _rigidbody.velocity, null));
	}
}

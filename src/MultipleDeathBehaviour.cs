/*
 * Chooses the death animation from the last damage the pawn took, as long as the death behaviour
 * has not yet started executing. The first pair whose damage type matches wins. With no match, the
 * name captured in Awake is used.
 */
using System;
using System.Collections.Generic;

public class MultipleDeathBehaviour : DeathBehaviour
{
	[Serializable]
	public class DeathTypeAnimPair
	{
		public DamageType damageType;

		public string animationName;
	}

	public List<DeathTypeAnimPair> _deathAnimPairs = new List<DeathTypeAnimPair>();

	private string _defaultAnimName;

	protected override void Awake()
	{
		_defaultAnimName = _animationName;
		base.Awake();
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		_pawn.Damaged += PawnDamaged;
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		_pawn.Damaged -= PawnDamaged;
	}

	private void PawnDamaged(DamageDefine damageDefine)
	{
		// Once the death is executing, later hits can no longer switch its animation.
		if (_isExecuting)
		{
			return;
		}
		// Find returns the first match in list order, so list order settles cases where several
		// types apply.
		DeathTypeAnimPair deathTypeAnimPair = _deathAnimPairs.Find((DeathTypeAnimPair p) => damageDefine.IsDamageType(p.damageType));
		if (deathTypeAnimPair != null)
		{
			_animationName = deathTypeAnimPair.animationName;
		}
		else
		{
			_animationName = _defaultAnimName;
		}
	}
}

/*
 * Each physics step that a collider stays in this trigger, stops every poison ActivateOnDamage
 * effect under the other collider's parent Rigidbody2D.
 */
using UnityEngine;

public class RemovePoisonOnCollide : MonoBehaviour {

	private void OnTriggerStay2D(Collider2D other)
	{
		Rigidbody2D rb = other.GetComponentInParent<Rigidbody2D>();
		if (rb != null)
		{
			foreach (ActivateOnDamage damageEffect in rb.GetComponentsInChildren<ActivateOnDamage>())
			{
				if (damageEffect._damageType == DamageType.POISON)
				{
					damageEffect.StopEffect(true);
				}
			}
		}
	}
}

/*
 * Pairs a pawn with the largest damage logged against it.
 */
using UnityEngine;

public class DealtDamageLog {
	public Pawn pawn;
	public float damage;
}

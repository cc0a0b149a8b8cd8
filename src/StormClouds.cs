/*
 * Spins each configured cloud faster as the boss loses health, or at minimum speed when no boss is
 * set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StormClouds : MonoBehaviour
{
	[Serializable]
	public class RotatingCloudSetup
	{
		public Transform cloudTransform;
		public float minRotationSpeed;
		public float maxRotationSpeed;
	}

	public Pawn _bossPawn;
	public List<RotatingCloudSetup> _clouds = new List<RotatingCloudSetup>();

	private void Update()
	{
		float healthPercentage = _bossPawn != null ? _bossPawn.health / _bossPawn.maxHealth : 1.0f;
		foreach(RotatingCloudSetup cloud in _clouds)
		{
			// At half health, a cloud with speeds 10 and 30 turns 20 degrees per second.
			cloud.cloudTransform.Rotate(Vector3.forward, Mathf.Lerp(cloud.maxRotationSpeed, cloud.minRotationSpeed, healthPercentage) * Time.deltaTime);
		}
	}
}

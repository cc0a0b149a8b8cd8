/*
 * Shows damage to a regenerating pillar pawn as lit runes. At zero health the pawn turns
 * invulnerable and the runes clear; unless _desactivateTime is negative, Reactivate restores full
 * health after that delay.
 */
using UnityEngine;

public class LootPillar : MonoBehaviour
{
	public Pawn _pawn;
	public SpriteRenderer[] _runeSprites;
	public float _decreaseRate = 0.1f;
	public float _desactivateTime = 10.0f;
	private Rect _clipRect = new Rect(0, 0, 1, 0);

	private void Reset()
	{
		_pawn = GetComponentInChildren<Pawn>();
		_runeSprites = GetComponentsInChildren<SpriteRenderer>();
	}

	private void Start()
	{
		_clipRect.height = 0;
		ChangeRuneProgress(0.0f);
	}

	private void Update()
	{
		if (_pawn.health == 0 && !_pawn.isInvulnerable)
		{
			_pawn.isInvulnerable = true;
			if (_desactivateTime >= 0)
			{
				Invoke("Reactivate", _desactivateTime);
			}
			_clipRect.height = 1;
			ChangeRuneProgress(0.0f);
		}
		if (!_pawn.isInvulnerable)
		{
			// A _decreaseRate of 0.1 restores a tenth of maximum health per second.
			_pawn.health += _pawn.maxHealth * _decreaseRate * Time.deltaTime;
			ChangeRuneProgress(1.0f - _pawn.health / _pawn.maxHealth);
		}
	}

	private void ChangeRuneProgress(float progress)
	{
		for (int i = 0; i < _runeSprites.Length; i++)
		{
			// Rune i is lit when i / (count - 1) is below progress; with five runes and progress
			// 0.5, runes 0 and 1 light.
			if ((float)i / (_runeSprites.Length - 1) >= progress)
			{
				_runeSprites[i].color = Color.clear;
			}
			else
			{
				_runeSprites[i].color = Color.white;
			}
		}
	}

	private void Reactivate()
	{
		_pawn.isInvulnerable = false;
		_pawn.health = _pawn.maxHealth;
	}
}

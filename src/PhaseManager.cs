/*
 * Switches a boss between phase objects as its health ratio falls, keeping only one phase object
 * active. Phases are sorted by ascending healthRatio, and the last (highest) starts active. Each
 * health change picks the first phase whose ratio exceeds health divided by maxHealth. On a
 * change, triggers of the phases passed over are switched on.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class PhaseManager : MonoBehaviour 
{
	[System.Serializable]
	public class PhaseDefine
	{
		public GameObject phaseObject;
		public float healthRatio;
	}

	[System.Serializable]
	public class PhaseTriggerDefine
	{
		public GameObject phaseObject;
		public GameObject[] triggerObjects;
	}

	public List<PhaseDefine> _phases;
	public List<PhaseTriggerDefine> _phaseTriggers;
	 

	private Pawn _pawn;

	private PhaseDefine _currentPhase;

	private void Start() 
	{
		_pawn = this.GetComponentInParent<Rigidbody2D>().transform.GetComponentInChildren<Pawn>();
		_pawn.HealthChanged += BossHealthChanged;

		_phases.Sort((p1, p2) => p1.healthRatio.CompareTo(p2.healthRatio));

		_currentPhase = _phases.Last();
		ChangePhase(_phases.Last());
	}

	private void OnDestroy()
	{
		if (_pawn != null)
		{
			_pawn.HealthChanged -= BossHealthChanged;
		}
	}

	private void BossHealthChanged(float healthChange, float newHealth)
	{
		var phase = _phases.FirstOrDefault(phase => phase.healthRatio > _pawn.health / _pawn.maxHealth);
		if (phase != null && phase != _currentPhase)
		{
			ChangePhase(phase);
		}
	}

	private void ChangePhase(PhaseDefine newPhase)
	{
		int oldIndex = _phases.IndexOf(_currentPhase);
        int newIndex = _phases.IndexOf(newPhase);
		int diff = oldIndex - newIndex;

		foreach (var phase in _phases)
		{
			phase.phaseObject.SetActive(phase == newPhase);
		}

		foreach (var trigger in _phaseTriggers)
		{
			int index = _phases.FindIndex(phase => phase.phaseObject == trigger.phaseObject);
			// Matches indices after newIndex up to oldIndex. Example: old 3, new 1 gives diff 2,
			// so phases 3 and 2 fire their triggers. At start both indices are equal and nothing
			// fires.
			if (index <= oldIndex && (oldIndex - index) < diff )
			{
				foreach (var phaseTrigger in trigger.triggerObjects)
				{
					if (phaseTrigger != null)
					{
						phaseTrigger.SetActive(true);
					}
				}
			}
		}

		_currentPhase = newPhase;
	}
}

/*
 * On enable, copies the grow and retract rates to every listed thorn and, when _forceGrow is set,
 * starts each one growing.
 */
using UnityEngine;

public class ChangeNatureThornProperties : MonoBehaviour
{
	public NatureThorn[] _thorns;
	public float _growRate;
	public float _retractRate;
	public bool _forceGrow = true;

	private void OnEnable()
	{
		foreach (NatureThorn thorn in _thorns)
		{
			thorn._growRate = _growRate;
			thorn._retractRate = _retractRate;
			if (_forceGrow)
			{
				thorn.ForceGrow();
			}
		}
	}
}

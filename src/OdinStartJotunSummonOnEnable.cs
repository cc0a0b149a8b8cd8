/*
 * Asks the linked manager for _nbSummons summons each time this object is enabled.
 */
using UnityEngine;

public class OdinStartJotunSummonOnEnable : MonoBehaviour
{
	public OdinJotunSummonManager _manager;

	public int _nbSummons = 1;

	private void OnEnable()
	{
		_manager.SummonJotuns(_nbSummons);
	}
}

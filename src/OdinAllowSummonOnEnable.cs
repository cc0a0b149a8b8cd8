/*
 * Sets CanSummon on the linked manager each time this object is enabled.
 */
using UnityEngine;

public class OdinAllowSummonOnEnable : MonoBehaviour
{
	public OdinJotunSummonManager _manager;

	private void OnEnable()
	{
		_manager.CanSummon = true;
	}
}

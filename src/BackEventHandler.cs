using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A menu's back step: cancel runs the menu actions on this object, as a button runs its own.
/// </summary>
public class BackEventHandler : MonoBehaviour
{
	public void Cancel(BaseEventData eventData)
	{
		foreach (BaseMenuAction action in GetComponents<BaseMenuAction>())
		{
			action.Activate();
		}
	}
}

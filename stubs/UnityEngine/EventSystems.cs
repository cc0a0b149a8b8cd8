// Stand-in for UnityEngine.EventSystems.
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
	/// <summary>
	/// Mimics the engine's UI event base types and selection; unlike Unity, event data ignores its
	/// EventSystem argument, and a nested SetSelectedGameObject call returns silently instead of
	/// logging an error.
	/// </summary>
	public abstract class UIBehaviour : UnityEngine.MonoBehaviour
	{
		protected virtual void OnEnable()
		{
		}
	}

	public abstract class AbstractEventData
	{
	}

	public class BaseEventData : AbstractEventData
	{
		public BaseEventData(EventSystem eventSystem)
		{
		}
	}

	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem)
		{
		}
	}

	public class EventSystem : UIBehaviour
	{
		GameObject _selected;

		// The most recently enabled EventSystem; null once it is disabled.
		public static EventSystem current { get; set; }
		public GameObject currentSelectedGameObject => _selected;
		public bool alreadySelecting { get; private set; }

		protected override void OnEnable()
		{
			base.OnEnable();
			current = this;
		}

		void OnDisable()
		{
			if (current == this)
			{
				current = null;
			}
		}

		// Sends OnDeselect to the old selection's Selectables and OnSelect to the new one's (active and enabled ones, as the engine does).
		public void SetSelectedGameObject(GameObject selected)
		{
			if (alreadySelecting || selected == _selected)
			{
				return;
			}
			alreadySelecting = true;
			BaseEventData data = new BaseEventData(this);
			Send(_selected, data, false);
			_selected = selected;
			Send(_selected, data, true);
			alreadySelecting = false;
		}

		static void Send(GameObject go, BaseEventData data, bool select)
		{
			if (go == null || !go.activeInHierarchy)
			{
				return;
			}
			foreach (Selectable s in go.GetComponents<Selectable>())
			{
				if (s.enabled && select)
				{
					s.OnSelect(data);
				}
				else if (s.enabled)
				{
					s.OnDeselect(data);
				}
			}
		}

		internal static void ResetState()
		{
			current = null;
		}
	}

	public interface IEventSystemHandler
	{
	}

	public interface ICancelHandler : IEventSystemHandler
	{
		void OnCancel(BaseEventData eventData);
	}
}

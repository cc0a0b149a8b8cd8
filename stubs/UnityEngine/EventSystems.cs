// Stand-in for UnityEngine.EventSystems.
namespace UnityEngine.EventSystems
{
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
    }

    public class PointerEventData : BaseEventData
    {
    }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get => default; }

        public void SetSelectedGameObject(GameObject selected)
        {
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
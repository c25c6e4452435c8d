// Stand-in for Unity's UnityEngine.EventSystems: the handler interfaces and pointer data the host passes; not the real engine.
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { this.eventSystem = eventSystem; }
        public EventSystem eventSystem { get; }
    }

    public class EventSystem : UIBehaviour { }

    public abstract class UIBehaviour : MonoBehaviour { }
}

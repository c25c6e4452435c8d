// Stand-in for Unity's UnityEngine.EventSystems: the handler interfaces and pointer data the host passes; not the real engine.
namespace UnityEngine.EventSystems
{
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }

    public class PointerEventData { }

    public abstract class UIBehaviour : MonoBehaviour { }
}

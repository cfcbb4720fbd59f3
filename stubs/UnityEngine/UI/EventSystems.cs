// Stand-in for the Unity engine: UnityEngine.EventSystems - the pointer handlers' interfaces and event data.
namespace UnityEngine.EventSystems
{
	public class BaseEventData { }

	/// <summary>
	/// Only pointerDrag is kept here, while Unity's pointer data also carries position, button and
	/// more.
	/// </summary>
	public class PointerEventData : BaseEventData
	{
		public GameObject pointerDrag { get; set; }
	}

	public interface IEventSystemHandler { }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
	public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }

	public abstract class UIBehaviour : MonoBehaviour { }
}

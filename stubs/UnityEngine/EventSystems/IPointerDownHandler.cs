// Stand-in for Unity's event system: IPointerDownHandler, receives OnPointerDown.
namespace UnityEngine.EventSystems
{
	public interface IPointerDownHandler : IEventSystemHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}
}

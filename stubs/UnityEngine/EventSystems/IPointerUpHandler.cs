// Stand-in for Unity's event system: IPointerUpHandler, receives OnPointerUp.
namespace UnityEngine.EventSystems
{
	public interface IPointerUpHandler : IEventSystemHandler
	{
		void OnPointerUp(PointerEventData eventData);
	}
}

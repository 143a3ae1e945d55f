// Stand-in for Unity's event system: IPointerEnterHandler, receives OnPointerEnter.
namespace UnityEngine.EventSystems
{
	public interface IPointerEnterHandler : IEventSystemHandler
	{
		void OnPointerEnter(PointerEventData eventData);
	}
}

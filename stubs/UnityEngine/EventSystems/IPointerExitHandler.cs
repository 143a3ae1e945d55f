// Stand-in for Unity's event system: IPointerExitHandler, receives OnPointerExit.
namespace UnityEngine.EventSystems
{
	public interface IPointerExitHandler : IEventSystemHandler
	{
		void OnPointerExit(PointerEventData eventData);
	}
}

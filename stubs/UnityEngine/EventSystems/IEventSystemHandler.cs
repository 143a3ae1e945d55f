// Stand-in for Unity's event system: IEventSystemHandler, the base of the handler interfaces.
namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler
	{
	}
}

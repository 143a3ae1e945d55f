// Stand-in for Unity's event system: BaseEventData, the data passed with a UI event.
namespace UnityEngine.EventSystems
{
	public class BaseEventData
	{
		/// <summary> Unity's takes the EventSystem; there is none here. </summary>
		public BaseEventData()
		{
		}
	}
}

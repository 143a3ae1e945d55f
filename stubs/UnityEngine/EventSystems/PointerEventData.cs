// Stand-in for Unity's event system: PointerEventData, where a pointer is and how it moved.
namespace UnityEngine.EventSystems
{
	public class PointerEventData : BaseEventData
	{
		/// <summary> Screen position in pixels. </summary>
		public Vector2 position { get; set; }
	}
}

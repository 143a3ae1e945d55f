// Stand-in for Unity UI: Button. The start calls the method a click would call.
namespace UnityEngine.UI
{
	public class Button : MonoBehaviour
	{
	}
}

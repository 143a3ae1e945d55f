// Stand-in for the analytics plug-in: the analytics component; it logs events instead of sending them.
namespace AnalyticsPack
{
	public class Analytics : MonoSingleton<Analytics>
	{
		public AnalyticsEvents events = new AnalyticsEvents();
		public Menu currentMenu;
	}
}

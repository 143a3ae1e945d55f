// Stand-in for the analytics plug-in: the windows it reports events from.
namespace AnalyticsPack
{
	public enum Menu
	{
		GameWindow,
		PauseWindow,
		WinWindow,
		LoseWindow
	}
}

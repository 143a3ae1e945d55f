// Stand-in for the analytics plug-in: its game events; each logs one line.
using UnityEngine;

namespace AnalyticsPack
{
	public class AnalyticsEvents
	{
		public void StartLevel(int mode, int level)
		{
			Debug.Log("Analytics: StartLevel " + mode + " " + level);
		}

		public void TapPause(Menu menu)
		{
			Debug.Log("Analytics: TapPause " + menu);
		}

		public void TapResume(Menu menu)
		{
			Debug.Log("Analytics: TapResume " + menu);
		}

		public void WinLevel(int level)
		{
			Debug.Log("Analytics: WinLevel " + level);
		}

		public void Loselevel(int level)
		{
			Debug.Log("Analytics: Loselevel " + level);
		}

		public void TapRestart(Menu menu)
		{
			Debug.Log("Analytics: TapRestart " + menu);
		}

		public void TapLevels(Menu menu)
		{
			Debug.Log("Analytics: TapLevels " + menu);
		}

		public void TapShop(Menu menu)
		{
			Debug.Log("Analytics: TapShop " + menu);
		}

		public void TapMainMenu(Menu menu)
		{
			Debug.Log("Analytics: TapMainMenu " + menu);
		}
	}
}

// Stand-in for the ads plug-in: the ad manager; it shows no ad and logs each call.
using UnityEngine;

public class AdsManager
{
	private static AdsManager instance;

	public static AdsManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new AdsManager();
			}
			return instance;
		}
	}

	public void SetGameSceneFlag(bool isGameScene)
	{
		Debug.Log("Ads: game scene flag " + isGameScene);
	}

	public void StartIntervalAd()
	{
		Debug.Log("Ads: interval ad started (no ad shown)");
	}

	public void Show(string placement)
	{
		Debug.Log("Ads: show " + placement + " (no ad shown)");
	}
}

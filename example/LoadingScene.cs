using UnityEngine;

/// <summary>
/// Scene 0, Loading: the loading manager and the OneAudience plug-in starter.
/// </summary>
public static class LoadingScene
{
	public static void Build()
	{
		Layout.Object("LoadingManager").AddComponent<LoadingManager>();

		// The plug-in's own component sits beside its starter.
		GameObject oneAudience = Layout.Object("OneAudienceStart", null, false);
		oneAudience.AddComponent<OneAudienceUnity>();
		oneAudience.AddComponent<OneAudienceStart>();
		oneAudience.SetActive(true);
	}
}

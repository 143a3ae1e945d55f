using SwipeControls;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene 1, Menu: the menu manager, the settings with their sliders and on/off images, the
/// cheats and the level panel that swipes sideways.
/// </summary>
public static class MenuScene
{
	public static void Build()
	{
		// Everything is laid out inactive first, so each Awake finds its fields filled.
		GameObject canvas = Layout.Ui("Canvas", null, false);
		// Snapshot walks UI only under active roots that have a Canvas, so without this component
		// these panels would not be listed.
		canvas.AddComponent<Canvas>();

		GameObject settingsPanel = Layout.Ui("SettingsPanel", canvas.transform);
		Slider soundSlider = Slider("SoundSlider", settingsPanel.transform);
		Slider musicSlider = Slider("MusicSlider", settingsPanel.transform);
		GameObject soundOn = Image("SoundOnImage", settingsPanel.transform);
		GameObject soundOff = Image("SoundOffImage", settingsPanel.transform);
		GameObject musicOn = Image("MusicOnImage", settingsPanel.transform);
		GameObject musicOff = Image("MusicOffImage", settingsPanel.transform);
		Layout.Button("MuteSoundButton", settingsPanel.transform);
		Layout.Button("MuteMusicButton", settingsPanel.transform);
		Text licenses = Layout.Text("LicensesText", settingsPanel.transform, "Licenses");

		GameObject levelPanel = Layout.Ui("LevelPanel", canvas.transform);
		// Screen.height is an int, so this halves with integer division: a height of 1081 gives
		// 540.
		levelPanel.transform.position = new Vector3(0, Screen.height / 2, 0);
		((RectTransform)levelPanel.transform).sizeDelta = new Vector2(2400, 400);
		levelPanel.AddComponent<SwipePanelLevel>().leftBorderX = -600;
		levelPanel.AddComponent<SimpleSwipe>();

		GameObject menu = Layout.Object("MainMenuManager", null, false);
		menu.AddComponent<MainMenuManager>();

		GameObject settings = Layout.Object("SettingsManager", null, false);
		SettingsManager manager = settings.AddComponent<SettingsManager>();
		manager.soundSlider = soundSlider;
		manager.musicSlider = musicSlider;
		manager.SoundsOnImage = soundOn;
		manager.SoundsOffImage = soundOff;
		manager.MusicOnImage = musicOn;
		manager.MusicOffImage = musicOff;
		manager.licensesText = licenses;

		GameObject cheats = Layout.Object("Cheats", null, false);
		cheats.AddComponent<Cheats>();

		// The canvas goes first, so its UI is already active when the managers' Awake and OnEnable
		// run.
		canvas.SetActive(true);
		menu.SetActive(true);
		settings.SetActive(true);
		cheats.SetActive(true);
	}

	private static Slider Slider(string name, Transform parent)
	{
		Slider slider = Layout.Ui(name, parent).AddComponent<Slider>();
		slider.minValue = 0;
		slider.maxValue = 1;
		return slider;
	}

	private static GameObject Image(string name, Transform parent)
	{
		GameObject go = Layout.Ui(name, parent);
		go.AddComponent<Image>();
		return go;
	}
}

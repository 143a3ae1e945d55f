/*
 * Drives the start's loading, menu and battle scenes through user commands: clicks on named
 * objects with arguments, slider moves, mouse moves and swipes, waits and scene loads. Results are
 * read back from scene objects, PlayerPrefs and SoundManager's static volumes. Some tests build on
 * the progress earlier commands saved, such as the cheats' win-to-final before a battle is loaded.
 * Dispose resets the static volumes, which outlive each test.
 */
using System;
using System.IO;
using System.Linq;
using SwipeControls;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The camera, skins, levels, controls, loading, settings, cheats, level panel, plug-in starter
/// and food, each through the start's scenes and the user's commands.
/// </summary>
public class SceneTests : IDisposable
{
	// SoundManager's volumes are static and outlive Engine.Reset.
	public void Dispose()
	{
		SoundManager.globalSoundsVolume = SoundManager.globalMusicVolume = 1;
	}

	/// <summary>
	/// Tests expect 1 once the loading scene or a final win has gone back to the menu.
	/// </summary>
	private static int SceneIndex => SceneManager.GetActiveScene().buildIndex;

	[Fact]
	public void CameraPansWithinMarkersAndTurnsAtMost45Degrees()
	{
		Play.Start(Scenes.Battle);
		Transform rig = Object.FindObjectOfType<CameraController>().transform;
		Play.Do("click CameraRig OnButtonEnter F");
		Play.Do("wait 0.1");
		Play.Do("click CameraRig OnButtonExit F");
		Play.Do("wait 0.5");
		// Held for 0.1 s, the rig ends at z 3 after it is released and half a second passes.
		Assert.Equal(3f, rig.position.z, 2);
		Play.Do("click CameraRig OnButtonEnter F");
		Play.Do("wait 1");
		// Held for a full second, it stops at the marker near z 4, up to one step past it.
		Assert.InRange(rig.position.z, 4f, 4.21f);

		// About 3.8 s of turning at 20 degrees a second: well past the limit.
		Play.Do("swipe 1000 4");
		// 225 is the rig's start angle of 180 plus the 45-degree limit.
		Assert.Equal(225f, rig.eulerAngles.y, 1);
	}

	[Fact]
	public void EnemySkinsAreRandomWrapAndRestoreAfterTempMaterial()
	{
		// Seed 1 picks EnemyA, whose skins are materials.
		Play.Start(Scenes.Battle, 1);
		var skins = Play.Game.enemies.Select(e => e.GetAbility<CustomizeMaterialAbility>()).ToList();
		// The enemies' skins are picked at random, so they are not all the same choice.
		Assert.True(skins.Select(s => s.selected).Distinct().Count() > 1);
		foreach (var s in skins)
		{
			Assert.Same(s.skins[s.selected].materials[0], s.renderers[0].sharedMaterials[0]);
		}

		// Index 2 wraps back to skin 0.
		Play.Do("click EnemyA(Clone)0/Customize SetCustom 2");
		Assert.Equal(0, skins[0].selected);
		Assert.Same(Art.SkinA, skins[0].renderers[0].sharedMaterials[0]);

		// A public call with a Material: no user command passes one.
		skins[0].SetTempMaterial(Art.Highlight, LayerMask.GetMask("Map"));
		Assert.Same(Art.Highlight, skins[0].renderers[0].sharedMaterials[0]);
		// The temporary material also moves the renderer to the layer of the given mask.
		Assert.Equal(LayerMask.NameToLayer("Map"), skins[0].renderers[0].gameObject.layer);
		skins[0].SetSelectedMaterial();
		Assert.Same(Art.SkinA, skins[0].renderers[0].sharedMaterials[0]);
		// SetSelectedMaterial puts back both the chosen skin's material and layer 0.
		Assert.Equal(0, skins[0].renderers[0].gameObject.layer);
	}

	[Fact]
	public void EnemyLevelUpsSetMaxValues()
	{
		Play.Start(Scenes.Menu);
		Play.Do("click Cheats WinToFinal");
		// The wait lets the cheat's scene change finish before the battle is loaded.
		Play.Do("wait 0.2");
		Play.Do("load 2");
		foreach (Bot enemy in Play.Game.enemies)
		{
			var stats = enemy.GetAbilities<StatAbility>();
			// On the final level, each enemy's stat levels add up to 9. Each max is base plus
			// per-level bonus times level, and each value starts full.
			Assert.Equal(9, stats.Sum(s => s.level));
			foreach (StatAbility s in stats)
			{
				Assert.Equal(s.baseStats + s.perLevelBonus * s.level, s.MaxValue);
				Assert.Equal(s.MaxValue, s.Value);
			}
		}
	}

	[Fact]
	public void ControlsPanelDragTurnsRigsAndControlsButtonForwards()
	{
		Play.Start(Scenes.Battle);
		Play.Do("click ControlsPanel PointerDown 600,300");
		// Up by 10300 pixels: far more than the 40 degrees the pitch may reach.
		Play.Do("click ControlsPanel Drag 420,-10000");
		Play.Do("wait 0.1");
		foreach (Bot hero in Play.Game.playerBots)
		{
			RotateCamAbility rotate = hero.GetAbility<RotateCamAbility>();
			Assert.Equal(40f, rotate.camRigY.localEulerAngles.x, 1);
			// 180 pixels to the left, at 5 degrees per 720 pixels, turns the yaw 1.25 degrees
			// below 360.
			Assert.Equal(360f - 5 * 180f / 720, rotate.camRigX.localEulerAngles.y, 1);
		}
		Play.Do("click ControlsPanel PointerExit 420,-10000");
		// Leaving the panel ends the drag.
		Assert.False(ControlsPanel.Instance.active);

		ControlsButton button = Object.FindObjectOfType<ControlsButton>();
		Vector2 got = Vector2.zero;
		// The button passes its pointer-down event data to this delegate. It stays active until
		// pointer up.
		button.PointerDown = (data, sender) => got = data.position;
		Play.Do("click ControlsButton OnPointerDown 5,6");
		Assert.True(button.active);
		Assert.Equal(new Vector2(5, 6), got);
		Play.Do("click ControlsButton OnPointerUp 5,6");
		Assert.False(button.active);
	}

	[Fact]
	public void LoadingWritesLocalDataThenLoadsMenu()
	{
		// Play.Start runs the loading scene's first frame, where the ads load reports.
		Play.Start(Scenes.Loading);
		Assert.Equal(1, SceneIndex);
		// Loading has moved on to the menu and has written the preferences file.
		Assert.True(File.Exists(PlayerPrefs.FilePath));
	}

	[Fact]
	public void SlidersSetSavedVolumesAndMuteRestores()
	{
		Play.Start(Scenes.Menu);
		SettingsManager settings = Object.FindObjectOfType<SettingsManager>();
		Play.Do("slider SoundSlider 0.4");
		Play.Do("slider MusicSlider 0");
		Assert.Equal(0.4f, SoundManager.globalSoundsVolume);
		Assert.Equal(0f, SoundManager.globalMusicVolume);
		Assert.Equal(0.4f, PlayerPrefs.GetFloat("soundVolume"));
		// The default of 1 shows that a stored zero is really there.
		Assert.Equal(0f, PlayerPrefs.GetFloat("musicVolume", 1));
		Assert.True(settings.MusicOffImage.activeSelf && !settings.MusicOnImage.activeSelf);

		Play.Do("click SettingsManager OnButtonMuteSounds");
		Assert.Equal(0f, SoundManager.globalSoundsVolume);
		Assert.True(settings.SoundsOffImage.activeSelf && !settings.SoundsOnImage.activeSelf);
		Play.Do("click SettingsManager OnButtonMuteSounds");
		Assert.Equal(0.4f, SoundManager.globalSoundsVolume);
		Assert.True(settings.SoundsOnImage.activeSelf && !settings.SoundsOffImage.activeSelf);

		Play.Do("load 1");
		settings = Object.FindObjectOfType<SettingsManager>();
		Assert.Equal(0.4f, settings.soundSlider.value);
		Assert.True(settings.MusicOffImage.activeSelf);

		// The battle has no settings manager: asking for one makes a plain one without errors.
		Play.Do("load 2");
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		// Console output is captured around the Instance call and restored before the assert, so
		// that a failure leaves the console as it was.
		Console.SetOut(log);
		Assert.NotNull(SettingsManager.Instance);
		Console.SetOut(console);
		Assert.DoesNotContain("Error", log.ToString());
	}

	[Fact]
	public void CheatsAddMoneyClearDataAndWinOrLose()
	{
		Play.Start(Scenes.Menu);
		Play.Do("click Cheats AddMoney 100");
		Assert.Equal(100, PlayerPrefs.GetInt("Money"));
		Play.Do("click Cheats ClearData");
		Assert.False(PlayerPrefs.HasKey("Money"));
		Play.Do("wait 0.2");
		Play.Do("click Cheats WinToFinal");
		Assert.Equal(10, PlayerPrefs.GetInt("NextLevel"));
		// WinToFinal saves progress up to the final level and marks level 9 captured. The wait
		// then lets its return to the menu happen.
		Assert.Equal(1, PlayerPrefs.GetInt("9_LevelCaptured"));
		Play.Do("wait 0.2");
		Assert.Equal(1, SceneIndex);

		Play.Do("load 2");
		Play.Do("click Cheats Win");
		Assert.True(Play.Game.winPanel.activeSelf);
		// Level 9 was marked captured, so this win pays the repeat reward.
		Assert.Equal(125, PlayerPrefs.GetInt("Money"));
		Play.Do("load 2");
		Play.Do("click Cheats Lose");
		Assert.True(Play.Game.losePanel.activeSelf);
		// A loss resets the current level to 0.
		Assert.Equal(0, PlayerPrefs.GetInt("CurrentLevel"));
	}

	[Fact]
	public void LevelPanelDragsWithinBordersAndSwipeReportsSpeed()
	{
		Play.Start(Scenes.Menu);
		Transform panel = Object.FindObjectOfType<SwipePanelLevel>().transform;
		SimpleSwipe swipe = Object.FindObjectOfType<SimpleSwipe>();
		Play.Do("mouse down 640 360");
		Play.Do("click LevelPanel SetActiveSwipe true");
		Play.Do("mouse move -5000 360");
		// 5640 pixels in one 0.02 s frame.
		Assert.Equal(-5640 / 0.02f, swipe.dx, 0);
		Play.Do("wait 1");
		// The panel stops at its left border, -600.
		Assert.Equal(-600f, panel.position.x);
		Play.Do("mouse move 9000 360");
		Play.Do("wait 2");
		// Dragged the other way, it stops at its right border, the middle of the screen.
		Assert.Equal(Screen.width / 2, panel.position.x);
		Play.Do("mouse up 9000 360");
		Assert.False(swipe.isOn);
		// Releasing the mouse turns the swipe off and clears its speed.
		Assert.Equal(0f, swipe.dx);
	}

	[Fact]
	public void OneAudienceStaysOffWithoutKeyButTakesOptOutAndEmail()
	{
		Play.Start(Scenes.Loading);
		// Play.Start's frame has left scene 0; enter it as the start begins, with no frame
		// before the first command.
		Engine.LoadScene(Scenes.Loading);
		OneAudienceUnity plugin = Object.FindObjectOfType<OneAudienceUnity>();
		EventManager.TriggerEvent("StartAgeDependentPlugins");
		// The age event does not start the plug-in without a key, yet the opt-out and the email
		// below are still kept.
		Assert.False(plugin.initialized);
		Play.Do("click OneAudienceStart OptOut");
		Play.Do("click OneAudienceStart SetEmailAddress a@b.c");
		Assert.True(plugin.optedOut);
		Assert.Equal("a@b.c", plugin.emailAddress);
	}

	[Fact]
	public void FoodRestoresMoreSatietyThanHealth()
	{
		Assert.Equal(30f, FoodType.MediumCorpse.HealtRestore());
		Assert.Equal(40f, FoodType.MediumCorpse.SatietyRestore());
		foreach (FoodType food in Enum.GetValues(typeof(FoodType)))
		{
			// Every food restores less health than satiety. The message names the food that fails.
			Assert.True(food.HealtRestore() < food.SatietyRestore(), food.ToString());
		}
	}
}

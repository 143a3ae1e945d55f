using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using SwipeControls;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// What the screen and the speakers show now, as text lines (for `show`, and to tell what a
/// command changed). Each line starts with a key before ": ", so a changed line can be paired
/// with its old form. It only reads the scene.
/// </summary>
public static class Snapshot
{
	public static List<string> Lines()
	{
		List<string> lines = new List<string>();
		lines.Add("scene: " + SceneManager.GetActiveScene().buildIndex);
		// Shown only when time is not at the normal rate of 1, which includes a pause at 0.
		if (Time.timeScale != 1)
		{
			lines.Add("timeScale: " + F(Time.timeScale));
		}

		Battle(lines);
		Menu(lines);
		Ui(lines);

		// Keyed by object name, so two plug-ins sharing a name would give two lines with one key.
		foreach (OneAudienceUnity plugin in Object.FindObjectsOfType<OneAudienceUnity>())
		{
			lines.Add("oneaudience " + plugin.name + ": " + (plugin.initialized ? "started" : "off")
				+ (plugin.optedOut ? ", opted out" : "")
				+ (string.IsNullOrEmpty(plugin.emailAddress) ? "" : ", email " + plugin.emailAddress));
		}

		lines.Add("volume: sounds " + F(SoundManager.globalSoundsVolume) + " music " + F(SoundManager.globalMusicVolume));
		// Looping, playing sources with a clip count as music; the names are deduplicated and
		// sorted so the line does not depend on search order.
		string[] music = Object.FindObjectsOfType<AudioSource>().Where(s => s.loop && s.isPlaying && s.clip != null)
			.Select(s => s.clip.name).Distinct().OrderBy(n => n).ToArray();
		if (music.Length > 0)
		{
			lines.Add("music: " + string.Join(", ", music));
		}

		foreach (string key in PlayerPrefs.Keys)
		{
			lines.Add("pref " + key + ": " + Pref(key));
		}
		return lines;
	}

	private static void Battle(List<string> lines)
	{
		GameplayController gc = Object.FindObjectOfType<GameplayController>();
		if (gc == null)
		{
			return;
		}

		lines.Add("turn: " + (gc.isPlayerTurn ? "player" : "enemies") + (gc.canSelect ? "" : " (input locked)"));
		AstarPath astar = Object.FindObjectOfType<AstarPath>();
		if (astar != null && astar.nodes != null)
		{
			lines.Add("graph: " + astar.nodes.Count + " free waypoints");
		}

		if (gc.playerBots != null)
		{
			for (int i = 0; i < gc.playerBots.Length; i++)
			{
				Bot(lines, "hero " + i, gc.playerBots[i]);
			}
		}
		if (gc.enemies != null)
		{
			for (int i = 0; i < gc.enemies.Count; i++)
			{
				Bot(lines, "enemy " + i, gc.enemies[i]);
			}
		}

		List<string> selected = new List<string>();
		for (int i = 0; gc.selectIcons != null && i < gc.selectIcons.Length; i++)
		{
			if (gc.selectIcons[i] != null && gc.selectIcons[i].activeInHierarchy)
			{
				selected.Add("hero " + i);
			}
		}
		if (selected.Count > 0)
		{
			lines.Add("selected: " + string.Join(", ", selected));
		}

		List<string> highlighted = new List<string>();
		List<string> occupied = new List<string>();
		// Sorted by x, then z, so both lists keep one order whatever order the search returns.
		foreach (WayPoint wayPoint in Object.FindObjectsOfType<WayPoint>().OrderBy(w => w.transform.position.x).ThenBy(w => w.transform.position.z))
		{
			Renderer renderer = wayPoint.GetComponent<Renderer>();
			// A reference test: only a renderer whose shared material is that very asset counts as
			// highlighted.
			if (renderer != null && renderer.sharedMaterial == Art.Highlight)
			{
				highlighted.Add(Xz(wayPoint.transform.position));
			}
			if (wayPoint.currentAnimal != null)
			{
				occupied.Add(Xz(wayPoint.transform.position) + " " + wayPoint.currentAnimal.name);
			}
		}
		if (highlighted.Count > 0)
		{
			lines.Add("highlighted: " + string.Join(" ", highlighted));
		}
		// Written even when empty, so a waypoint freed of its last animal still shows as a changed
		// line.
		lines.Add("occupied: " + string.Join(", ", occupied));

		CameraController cam = Object.FindObjectOfType<CameraController>();
		if (cam != null && cam.cameraTransform != null)
		{
			lines.Add("camera: over " + Xz(cam.cameraTransform.position) + " yaw " + Angle(cam.cameraTransform.eulerAngles.y));
		}

		ControlsPanel panel = Object.FindObjectOfType<ControlsPanel>();
		if (panel != null)
		{
			lines.Add("controls panel: " + (panel.active ? "held" : "free") + " vector (" + F(panel.currentVector.x) + "," + F(panel.currentVector.y) + ")");
		}
		foreach (ControlsButton button in Object.FindObjectsOfType<ControlsButton>())
		{
			lines.Add("controls button " + button.name + ": " + (button.active ? "active" : "inactive"));
		}
	}

	/// <summary>
	/// Every live bot needs Health, Damage and Dodge, since they are read without a null check.
	/// </summary>
	private static void Bot(List<string> lines, string key, Bot bot)
	{
		if (bot == null)
		{
			// A missing bot keeps its line as "gone", so its removal shows as a change.
			lines.Add(key + ": gone");
			return;
		}

		Health health = bot.GetAbility<Health>();
		Damage damage = bot.GetAbility<Damage>();
		Dodge dodge = bot.GetAbility<Dodge>();
		string text = key + " " + bot.name + ": " + bot.side + (bot.side == Animal.Side.Hero ? " id " + bot.id : "") + " at " + Xz(bot.transform.position)
			+ " yaw " + Angle(bot.transform.eulerAngles.y)
			+ " hp " + health.Value + "/" + health.maxValue
			+ " dmg " + damage.Value + " dodge " + dodge.Value
			+ " lv " + health.level + "/" + damage.level + "/" + dodge.level
			+ " ap " + bot.ActionPoints;

		Image fill = bot.GetComponentsInChildren<Image>(true).FirstOrDefault(i => i.name == "Fill");
		if (fill != null)
		{
			text += " bar " + F(fill.fillAmount);
		}
		HealthBarAbility bar = bot.GetAbility<HealthBarAbility>();
		if (bar != null && bar.energyCanvas != null && bar.energyCanvas.gameObject.activeInHierarchy)
		{
			text += " ap-text " + bar.energyCanvas.GetComponentInChildren<Text>().text;
		}

		CustomizeAbillity customize = bot.GetAbility<CustomizeAbillity>();
		if (customize != null)
		{
			// What shows: the active model and its material.
			text += " skin " + customize.selected + " " + string.Join("+", bot.GetComponentsInChildren<Animator>()
				.Select(a => a.name + "/" + (a.GetComponent<Renderer>()?.sharedMaterial?.name ?? "-")));
		}
		int on = bot.abilities.Count(a => a.active);
		text += " abilities " + on + "/" + bot.abilities.Count + " on";
		// Reported apart from the animator flag below, so each can be seen without the other.
		if (health.Value <= 0)
		{
			text += " DEAD";
		}
		if (bot.animators.Any(a => a != null && a.GetBool("dead")))
		{
			text += " (death animation)";
		}
		lines.Add(text);
		RotateCamAbility rotate = bot.GetAbility<RotateCamAbility>();
		// A bot's camera rig, once the controls panel has turned it.
		if (rotate != null && rotate.camRigX != null && rotate.camRigY != null
			&& (rotate.camRigY.localRotation != Quaternion.identity || rotate.camRigX.localRotation != Quaternion.identity))
		{
			lines.Add("cam rig " + key + ": pitch " + Angle(rotate.camRigY.eulerAngles.x) + " yaw " + Angle(rotate.camRigX.localEulerAngles.y));
		}
	}

	private static void Menu(List<string> lines)
	{
		foreach (SwipePanelLevel panel in Object.FindObjectsOfType<SwipePanelLevel>())
		{
			lines.Add("swipe panel " + panel.name + ": x " + F(panel.transform.position.x) + (panel.isOn ? " following" : ""));
		}
		foreach (SimpleSwipe swipe in Object.FindObjectsOfType<SimpleSwipe>())
		{
			lines.Add("simple swipe " + swipe.name + ": " + (swipe.isOn ? "on" : "off") + " dx " + F(swipe.dx) + " dy " + F(swipe.dy));
		}
	}

	/// <summary>
	/// The UI under each canvas root: open panels, shown images and buttons, texts and sliders.
	/// </summary>
	private static void Ui(List<string> lines)
	{
		List<string> panels = new List<string>();
		List<string> buttons = new List<string>();
		List<string> images = new List<string>();
		List<string> texts = new List<string>();
		foreach (GameObject root in Engine.Roots.Where(r => r.activeInHierarchy && r.GetComponent<Canvas>() != null))
		{
			Walk(root.transform, panels, buttons, images, texts);
		}
		if (panels.Count > 0)
		{
			lines.Add("panels: " + string.Join(", ", panels));
		}
		if (buttons.Count > 0)
		{
			lines.Add("buttons: " + string.Join(", ", buttons));
		}
		if (images.Count > 0)
		{
			lines.Add("images: " + string.Join(", ", images));
		}
		lines.AddRange(texts);
	}

	private static void Walk(Transform t, List<string> panels, List<string> buttons, List<string> images, List<string> texts)
	{
		GameObject go = t.gameObject;
		// An inactive object hides its whole subtree, so nothing below it is listed.
		if (!go.activeInHierarchy)
		{
			return;
		}
		Text text = go.GetComponent<Text>();
		Slider slider = go.GetComponent<Slider>();
		if (go.name.EndsWith("Panel"))
		{
			panels.Add(go.name);
		}
		// An object with a Button is listed only as a button, not also as an image; ControlsButton
		// images are left out because they have their own lines in Battle.
		if (go.GetComponent<Button>() != null)
		{
			buttons.Add(go.name);
		}
		else if (go.GetComponent<Image>() != null && go.GetComponent<ControlsButton>() == null)
		{
			images.Add(go.name);
		}
		if (text != null)
		{
			texts.Add("text " + go.name + ": \"" + text.text + "\"");
		}
		if (slider != null)
		{
			texts.Add("slider " + go.name + ": " + F(slider.value));
		}
		for (int i = 0; i < t.childCount; i++)
		{
			Walk(t.GetChild(i), panels, buttons, images, texts);
		}
	}

	/// <summary> A saved value as it was stored: int, float or string </summary>
	private static string Pref(string key)
	{
		// int.MinValue marks a key that is not an int. An int stored as int.MinValue is told apart
		// by a second read with default 0: that read still gives int.MinValue, while a float or
		// string key gives 0.
		int i = PlayerPrefs.GetInt(key, int.MinValue);
		if (i != int.MinValue || PlayerPrefs.GetInt(key, 0) == int.MinValue)
		{
			return i.ToString(CultureInfo.InvariantCulture);
		}
		float f = PlayerPrefs.GetFloat(key, float.NaN);
		if (!float.IsNaN(f))
		{
			return F(f);
		}
		return "\"" + PlayerPrefs.GetString(key) + "\"";
	}

	public static string F(float value)
	{
		// Two decimals in the invariant culture, so 0.5 gives "0.50" on any machine and never
		// "0,50", which would clash with the comma separators.
		return value.ToString("0.00", CultureInfo.InvariantCulture);
	}

	private static string Xz(Vector3 p)
	{
		return "(" + p.x.ToString("0.0", CultureInfo.InvariantCulture) + "," + p.z.ToString("0.0", CultureInfo.InvariantCulture) + ")";
	}

	/// <summary> An angle as whole degrees in -180..180 </summary>
	private static string Angle(float degrees)
	{
		// C#'s % keeps the sign: 350 gives -10, -190 gives 170, 540 gives 180 and -370 gives -10.
		int a = Mathf.RoundToInt(degrees) % 360;
		if (a > 180)
		{
			a -= 360;
		}
		if (a <= -180)
		{
			a += 360;
		}
		return a.ToString(CultureInfo.InvariantCulture);
	}
}

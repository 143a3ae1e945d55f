using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Runs one command line of the start: the user's action, delivered as Unity would (touches,
/// mouse, a UI event calling a method, a slider, a scene load), and the frames it takes. Returns
/// what changed.
/// </summary>
public static class Commands
{
	public const float Step = 0.02f;

	public const string Usage = "commands: wait SECONDS | tap X Z | swipe DX SECONDS | mouse down|move|up X Y"
		+ " | click OBJECT METHOD [ARG] | slider OBJECT VALUE | load INDEX | show";

	private static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

	/// <summary> Sources playing after the last frame, to tell the sounds that start </summary>
	private static Dictionary<AudioSource, bool> playing;
	private static List<string> started;

	/// <summary>
	/// Runs the command and returns its text: for `show` the whole picture, for the others the
	/// lines that changed ("- " before, "+ " after) and the sounds that started.
	/// </summary>
	public static string Run(string line)
	{
		string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return "";
		}
		if (words[0] == "show" && words.Length == 1)
		{
			return "time: " + Snapshot.F(Time.time) + "\n" + string.Join("\n", Snapshot.Lines());
		}

		List<string> before = Snapshot.Lines();
		playing = Object.FindObjectsOfType<AudioSource>().ToDictionary(s => s, s => s.isPlaying);
		started = new List<string>();
		string error;
		try
		{
			error = Do(words);
		}
		catch (FormatException)
		{
			error = Usage;
		}
		if (error != null)
		{
			return error;
		}
		NoteSounds();

		StringBuilder text = new StringBuilder();
		foreach (string changed in Diff(before, Snapshot.Lines()))
		{
			text.AppendLine(changed);
		}
		if (started.Count > 0)
		{
			text.AppendLine("sounds: " + string.Join(", ", started));
		}
		return text.ToString().TrimEnd('\n');
	}

	/// <summary> Runs the command; returns an error line, or null when it ran </summary>
	private static string Do(string[] w)
	{
		switch (w[0])
		{
			case "wait":
				if (w.Length != 2)
				{
					break;
				}
				Frames(Mathf.RoundToInt(Float(w[1]) / Step));
				return null;

			case "tap":
				if (w.Length != 3)
				{
					break;
				}
				Camera camera = Camera.main;
				if (camera == null)
				{
					return "no camera in this scene";
				}
				Vector3 point = camera.WorldToScreenPoint(new Vector3(Float(w[1]), 0, Float(w[2])));
				Finger(point, Vector2.zero, TouchPhase.Began);
				Finger(point, Vector2.zero, TouchPhase.Ended);
				Input.SetTouches();
				Frames(5);
				return null;

			case "swipe":
				if (w.Length != 3)
				{
					break;
				}
				Swipe(Float(w[1]), Float(w[2]));
				return null;

			case "mouse":
				if (w.Length != 4 || (w[1] != "down" && w[1] != "move" && w[1] != "up"))
				{
					break;
				}
				Input.mousePosition = new Vector3(Float(w[2]), Float(w[3]), 0);
				if (w[1] != "move")
				{
					Input.SetMouseButton(0, w[1] == "down");
				}
				Frames(1);
				return null;

			case "click":
				if (w.Length != 3 && w.Length != 4)
				{
					break;
				}
				// The call only; what it sets going (a scene load, a timer) runs on the next `wait`.
				return Click(w[1], w[2], w.Length == 4 ? w[3] : null);

			case "slider":
				if (w.Length != 3)
				{
					break;
				}
				GameObject sliderObject = Find(w[1]);
				Slider slider = sliderObject != null ? sliderObject.GetComponent<Slider>() : null;
				if (slider == null)
				{
					return "no active slider named " + w[1];
				}
				slider.value = Float(w[2]);
				return null;

			case "load":
				if (w.Length != 2)
				{
					break;
				}
				int index = int.Parse(w[1], Invariant);
				if (index < Scenes.Loading || index > Scenes.Battle)
				{
					return "no scene " + index + " (0 Loading, 1 Menu, 2 Battle)";
				}
				// The load happens at the end of the frame; the next frame runs the new scene's Start.
				SceneManager.LoadScene(index);
				Frames(2);
				return null;
		}
		return Usage;
	}

	/// <summary> Runs frames at the fixed step, noting the sounds that start </summary>
	private static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
		{
			Engine.Frame(Step);
			NoteSounds();
		}
	}

	/// <summary> Notes the clips of the sources that began playing since the last look </summary>
	private static void NoteSounds()
	{
		foreach (AudioSource source in Object.FindObjectsOfType<AudioSource>())
		{
			bool now = source.isPlaying;
			if (now && !(playing.TryGetValue(source, out bool was) && was) && source.clip != null && !started.Contains(source.clip.name))
			{
				started.Add(source.clip.name);
			}
			playing[source] = now;
		}
	}

	/// <summary> One frame with one finger down at that point </summary>
	private static void Finger(Vector2 position, Vector2 delta, TouchPhase phase)
	{
		Input.SetTouches(new Touch { position = position, deltaPosition = delta, phase = phase });
		Frames(1);
	}

	/// <summary>
	/// A held touch from the screen's centre moving sideways by dx pixels over that time, then
	/// lifted.
	/// </summary>
	private static void Swipe(float dx, float seconds)
	{
		Vector2 position = new Vector2(Screen.width / 2f, Screen.height / 2f);
		int moves = Mathf.Max(1, Mathf.RoundToInt(seconds / Step));
		Vector2 delta = new Vector2(dx / moves, 0);
		Finger(position, Vector2.zero, TouchPhase.Began);
		for (int i = 0; i < moves; i++)
		{
			position += delta;
			Finger(position, delta, TouchPhase.Moved);
		}
		Finger(position, Vector2.zero, TouchPhase.Ended);
		Input.SetTouches();
		Frames(1);
	}

	/// <summary>
	/// Calls a public method of a component of that active object, as a Button's onClick or an
	/// EventTrigger entry would, with the argument read as the parameter's type.
	/// </summary>
	private static string Click(string objectName, string methodName, string arg)
	{
		GameObject go = Find(objectName);
		if (go == null)
		{
			return "no active object named " + objectName;
		}
		int count = arg == null ? 0 : 1;
		foreach (MonoBehaviour component in go.GetComponents<MonoBehaviour>())
		{
			MethodInfo method = component.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
				.FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == count);
			if (method == null)
			{
				continue;
			}
			object[] args = count == 0 ? null : new[] { Argument(method.GetParameters()[0].ParameterType, arg) };
			if (count == 1 && args[0] == null)
			{
				return "can't pass \"" + arg + "\" as " + method.GetParameters()[0].ParameterType.Name;
			}
			try
			{
				method.Invoke(method.IsStatic ? null : component, args);
			}
			catch (TargetInvocationException e)
			{
				// Like Unity, an exception in a script is logged and the game goes on.
				Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + "\n" + e.InnerException.StackTrace);
			}
			return null;
		}
		return "no public method " + methodName + " with " + count + " argument(s) on " + objectName;
	}

	private static object Argument(Type type, string arg)
	{
		if (type == typeof(int))
		{
			return int.Parse(arg, Invariant);
		}
		if (type == typeof(float))
		{
			return Float(arg);
		}
		if (type == typeof(bool))
		{
			return arg == "1" || bool.Parse(arg);
		}
		if (type == typeof(string))
		{
			return arg;
		}
		if (type.IsAssignableFrom(typeof(PointerEventData)))
		{
			string[] xy = arg.Split(',');
			if (xy.Length != 2)
			{
				return null;
			}
			Vector2 position = new Vector2(Float(xy[0]), Float(xy[1]));
			return new PointerEventData { position = position };
		}
		return null;
	}

	/// <summary>
	/// The first active object of that name, or of that path's end ("Parent/Child") when the name
	/// alone is not unique.
	/// </summary>
	private static GameObject Find(string path)
	{
		string[] names = path.Split('/');
		foreach (Transform t in Object.FindObjectsOfType<Transform>())
		{
			Transform at = t;
			int i = names.Length - 1;
			while (i >= 0 && at != null && at.name == names[i])
			{
				at = at.parent;
				i--;
			}
			if (i < 0 && t.gameObject.activeInHierarchy)
			{
				return t.gameObject;
			}
		}
		return null;
	}

	private static float Float(string text)
	{
		return float.Parse(text, NumberStyles.Float, Invariant);
	}

	/// <summary>
	/// The lines that differ: a changed line as its old form ("- ") then its new one ("+ "),
	/// paired by the key before ": ".
	/// </summary>
	private static List<string> Diff(List<string> before, List<string> after)
	{
		List<string> removed = before.Where(l => !after.Contains(l)).ToList();
		List<string> added = after.Where(l => !before.Contains(l)).ToList();
		List<string> result = new List<string>();
		foreach (string line in added)
		{
			string old = removed.FirstOrDefault(r => Key(r) == Key(line));
			if (old != null)
			{
				result.Add("- " + old);
				removed.Remove(old);
			}
			result.Add("+ " + line);
		}
		result.InsertRange(0, removed.Select(l => "- " + l));
		return result;
	}

	private static string Key(string line)
	{
		int colon = line.IndexOf(": ", StringComparison.Ordinal);
		return colon < 0 ? line : line.Substring(0, colon);
	}
}

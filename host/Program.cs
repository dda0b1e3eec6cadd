// The start of the game here: it does the engine's host part, loading a scene and playing it from
// typed commands, one a line, until the input ends.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public static void Main(string[] args)
	{
		Start(args.Length > 0 ? args[0] : "menu");
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Command(line);
		}
	}

	public static void Start(string scene)
	{
		Engine.Build = Scenes.Build;
		Application.LoadLevel(scene);
		Show();
	}

	/// <summary>
	/// OBJECT METHOD [ARG] taps a button, tilt X tilts the phone, wait SECONDS runs sixty frames a second.
	/// </summary>
	public static void Command(string line)
	{
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		float f = 0;
		GameObject target;
		bool number = w.Length == 2 && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out f);
		if (w.Length == 0)
		{
			return;
		}
		else if (w[0] == "tilt" && number)
		{
			Input.acceleration = new Vector3(f, 0, 0);
		}
		else if (w[0] == "wait" && number)
		{
			for (int i = 0; i < Math.Round(f * 60); i++)
			{
				Engine.Frame();
			}
		}
		else if (w[0] == "tilt" || w[0] == "wait" || w.Length < 2 || w.Length > 3)
		{
			Console.WriteLine("Bad command: " + line);
			return;
		}
		else if ((target = GameObject.Find(w[0])) == null)
		{
			Console.WriteLine("No active object named " + w[0]);
			return;
		}
		else
		{
			target.SendMessage(w[1], w.Length == 3 ? Arg(w[2]) : null);
		}
		Show();
	}

	static object Arg(string s)
	{
		int i;
		bool b;
		if (int.TryParse(s, out i)) return i;
		if (bool.TryParse(s, out b)) return b;
		return s;
	}

	/// <summary>
	/// What the player sees: the loaded scene, then each active Text and Image.
	/// </summary>
	static void Show()
	{
		Console.WriteLine("[" + Application.loadedLevelName + "]");
		foreach (Component c in UnityEngine.Object.FindObjectsOfType<Component>())
		{
			if (c is Text) Console.WriteLine("  " + c.gameObject.name + ": " + ((Text)c).text);
			if (c is Image) Console.WriteLine("  " + c.gameObject.name + ": " + ((Image)c).sprite?.name);
		}
	}
}

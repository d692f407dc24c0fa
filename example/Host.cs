/*
 * Drives the stub engine from typed commands. The constructor resets Engine and builds one scene,
 * and each Run turns one command into input and whole frames. The pointer position in mouse
 * carries over from one command to the next. After each non-empty command, Run drains
 * Engine.Output and reports visible texts that are new or changed since the map kept in shown.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Does the engine's part: builds a scene, runs frames of 1/60 s and turns typed commands into
/// input, then tells what happened: the game's log lines, sounds, changed texts, addresses, intents.
/// </summary>
public class Host
{
	/// <summary>
	/// Commands given in seconds are rounded to whole frames, so wait 0.01 gives Math.Round(0.6) =
	/// 1 frame and wait 1 gives 60.
	/// </summary>
	public const float Step = 1 / 60f;
	public readonly GAME Game;
	public readonly biker Biker;
	Vector3 mouse;
	Dictionary<GameObject, string> shown = new Dictionary<GameObject, string>();

	public Host(string scene, RuntimePlatform platform, string data, int seed)
	{
		Engine.Reset(data, platform, seed);
		mouse = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
		// Any name other than biker builds the game scene, so exactly one of Game and Biker is
		// set.
		if (scene == "biker") Biker = Scene.BuildBiker();
		else Game = Scene.BuildGame();
		Engine.StartScene();
	}

	public bool Quit => Engine.QuitRequested;

	/// <summary>Runs one command and returns what it printed.</summary>
	public List<string> Run(string command)
	{
		var lines = new List<string>();
		string[] w = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// An empty or all-space command returns before any frame runs and before Output is
		// drained.
		if (w.Length == 0) return lines;
		switch (w[0])
		{
			case "wait": Frames((int)Math.Round(float.Parse(w[1]) / Step)); break;
			case "tap":
			case "rtap":
				// Two numbers set the pixel position. Otherwise a word is a name, with an optional
				// index, for Aim, and a failed Aim skips the press. With no argument the pointer
				// goes back to the screen centre.
				if (w.Length == 3 && float.TryParse(w[1], out float x) && float.TryParse(w[2], out float y)) mouse = new Vector3(x, y, 0);
				else if (w.Length > 1 && !Aim(w[1], w.Length > 2 ? int.Parse(w[2]) : 0, lines)) break;
				else if (w.Length == 1) mouse = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
				Press(w[0] == "tap" ? 0 : 1);
				break;
			case "drag": Drag(float.Parse(w[1]), float.Parse(w[2]), float.Parse(w[3]), float.Parse(w[4]), float.Parse(w[5])); break;
			case "key":
				Engine.SetInput(mouse, false, false, false, 0, 0, Enum.Parse<KeyCode>(w[1]));
				Frames(1);
				break;
			case "look": Look(lines); break;
			default: lines.Add("commands: wait S | tap [X Y | NAME [N]] | rtap | drag X Y DX DY S | key NAME | look"); break;
		}
		lines.AddRange(Engine.Output);
		Engine.Output.Clear();
		var now = VisibleTexts();
		foreach (var t in now)
			if (!shown.TryGetValue(t.Key, out string old) || old != t.Value) lines.Add("text " + t.Key.name + ": " + t.Value);
		shown = now;
		return lines;
	}

	void Frames(int n)
	{
		for (int i = 0; i < n && !Quit; i++) Engine.Frame(Step);
	}

	bool Aim(string name, int n, List<string> lines)
	{
		// n is decremented only for active objects with the right name, so N counts among those in
		// scene order: 0 takes the first match, 2 the third.
		foreach (GameObject go in Engine.Scene())
			if (go.name == name && go.active && n-- == 0)
			{
				if (Engine.ScreenPoint(go.transform.position, out Vector3 p))
				{
					mouse = new Vector3(p.x, p.y, 0);
					return true;
				}
				lines.Add(name + " is not on screen");
				return false;
			}
		lines.Add("no active " + name);
		return false;
	}

	void Press(int button)
	{
		// A tap holds its button for exactly one frame, then releases it without running another
		// frame.
		Engine.SetInput(mouse, button == 0, button == 0, button == 1, 0, 0, KeyCode.None);
		Frames(1);
		Engine.SetInput(mouse, false, false, false, 0, 0, KeyCode.None);
	}

	void Drag(float x, float y, float dx, float dy, float seconds)
	{
		mouse = new Vector3(x, y, 0);
		Engine.SetInput(mouse, true, true, false, 0, 0, KeyCode.None);
		Frames(1);
		// Each of the round(seconds/Step) frames moves the pointer by dx, dy pixels, so drag 100
		// 100 5 0 0.5 runs 30 moves and ends at x 250.
		for (int i = 0; i < (int)Math.Round(seconds / Step) && !Quit; i++)
		{
			mouse += new Vector3(dx, dy, 0);
			Engine.SetInput(mouse, false, true, false, dx, dy, KeyCode.None);
			Frames(1);
		}
		Engine.SetInput(mouse, false, false, false, 0, 0, KeyCode.None);
	}

	/// <summary>
	/// Drops anything between angle brackets, then trims and joins lines:
	/// "&lt;b&gt;HI&lt;/b&gt;\nthere" becomes "HI | there".
	/// </summary>
	static string Clean(string text) => Regex.Replace(text, "<[^>]*>", "").Trim().Replace("\n", " | ");

	Dictionary<GameObject, string> VisibleTexts()
	{
		var texts = new Dictionary<GameObject, string>();
		foreach (GameObject go in Engine.Scene())
		{
			TextMesh t = go.GetComponent<TextMesh>();
			if (t != null && go.active && t.text != "" && Engine.ScreenPoint(go.transform.position, out _)) texts[go] = Clean(t.text);
		}
		return texts;
	}

	void Look(List<string> lines)
	{
		foreach (var t in VisibleTexts()) lines.Add("text " + t.Key.name + ": " + t.Value);
		// The same value fills both slots: a lava_border of 12.5 prints -12.50 and 12.50.
		if (Game != null) lines.Add(string.Format("lava at z -{0:0.00} and {0:0.00}", Game.lava_border));
		Camera cam = Camera.main;
		foreach (GameObject go in Engine.Scene())
		{
			if (!go.active) continue;
			// Buttons are active objects with a Collider in the main camera's subtree, that is the
			// screen panels, and are printed at rounded pixel coordinates.
			if (go.GetComponent<Collider>() != null && cam != null && Under(go.transform, cam.transform)
				&& Engine.ScreenPoint(go.transform.position, out Vector3 p))
				lines.Add(string.Format("button {0} at {1:0} {2:0}", go.name, p.x, p.y));
			motobike m = go.GetComponent<motobike>();
			if (go.tag == "bike" && m != null)
				lines.Add(Bike(go, !m.rides ? "crashed" : m.stay ? "standing" : "riding"));
			if (go.GetComponent<biker>() != null)
				lines.Add(Bike(go, go.GetComponent<Rigidbody>().isKinematic ? "riding" : "crashed"));
			if (Array.IndexOf(new[] { "block", "skelet", "heart", "oil", "bomb" }, go.tag) >= 0 && Engine.ScreenPoint(go.transform.position, out _))
				lines.Add(string.Format("{0} {1} at {2}", go.tag, go.name, go.transform.position));
		}
		if (Game != null && Game.bomb_arrow.active) lines.Add(string.Format("arrow heading {0:0}", Game.bomb_arrow.transform.eulerAngles.y));
	}

	static string Bike(GameObject go, string state) =>
		string.Format("bike {0} at {1} heading {2:0} {3}", go.name, go.transform.position, go.transform.eulerAngles.y, state);

	static bool Under(Transform t, Transform parent)
	{
		for (; t != null; t = t.parent)
			if (t == parent) return true;
		return false;
	}
}

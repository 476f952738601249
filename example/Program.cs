// The host's part, with no game logic: starts at "Splash", reads commands one a line, runs frames
// and prints what a screen and a speaker would show.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program {
	public static int Main(string[] args) {
		// With no argument, save data goes to a "save" folder under the working directory.
		Host.DataPath = args.Length > 0 ? args[0] : Path.Combine(Directory.GetCurrentDirectory(), "save");
		Scenes.Register();
		Host.Load("Splash");
		// A device shows the first frame before a finger or a key can reach it.
		Host.Frame();
		string line;
		// QuitAsked is tested before reading, so a scene that quits ends the loop without waiting
		// for another line.
		while (!Host.QuitAsked && (line = Console.ReadLine()) != null) {
			string[] w = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w[0].StartsWith("#")) {
				continue;
			}
			Console.WriteLine("> " + line.Trim());
			try {
				run(w);
			} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) {
				Console.WriteLine("usage: touch X Y [X2 Y2] | release | tap X Y | key escape | wait SECONDS | screen W H | show [TEXT]");
			}
		}
		return 0;
	}

	static float num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static void run(string[] w) {
		switch (w[0]) {
		case "touch":
			if (w.Length >= 5) {
				Host.Touch(new Vector2(num(w[1]), num(w[2])), new Vector2(num(w[3]), num(w[4])));
			} else {
				Host.Touch(new Vector2(num(w[1]), num(w[2])));
			}
			Host.Frame();
			break;
		case "release":
			Host.Release();
			Host.Frame();
			break;
		case "tap":
			Host.Touch(new Vector2(num(w[1]), num(w[2])));
			// The frame between touch and release lets the scripts see the finger down once before
			// it lifts.
			Host.Frame();
			Host.Release();
			Host.Frame();
			break;
		case "key":
			if (w[1] != "escape") {
				throw new FormatException();
			}
			Host.Key(KeyCode.Escape);
			Host.Frame();
			break;
		case "wait":
			// Frames run at 30 a second, at least one. The small subtraction keeps float error
			// from adding a frame: a product such as 3.0000001 gives 3 frames rather than 4.
			for (int i = Math.Max(1, (int)Math.Ceiling(num(w[1]) * 30 - 1e-3)); i > 0 && !Host.QuitAsked; i--) {
				Host.Frame();
			}
			break;
		case "screen":
			Host.SetScreen((int)num(w[1]), (int)num(w[2]));
			Host.Frame();
			break;
		case "show":
			// A frame runs first, so the listing shows the state that frame leaves.
			Host.Frame();
			show(w.Length > 1 ? string.Join(" ", w, 1, w.Length - 1) : "");
			break;
		default:
			throw new FormatException();
		}
	}

	/// <summary>Each live scene object whose name holds text: where it is, its sprite, colour and particles.</summary>
	public static void show(string text) {
		Console.WriteLine("screen " + Screen.width + "x" + Screen.height + ", scene " + Host.Scene);
		foreach (GameObject go in Host.Live) {
			if (go.name.IndexOf(text, StringComparison.OrdinalIgnoreCase) < 0) {
				continue;
			}
			Vector3 p = go.transform.position;
			Vector2 s = Host.ScreenPoint(p);
			string line = string.Format(CultureInfo.InvariantCulture, "{0} at ({1:0.##}, {2:0.##}) screen ({3:0}, {4:0})", go.name, p.x, p.y, s.x, s.y);
			SpriteRenderer r = go.GetComponent<SpriteRenderer>();
			if (r != null) {
				line += " sprite " + (r.sprite == null ? "none" : r.sprite.name) + " colour " + r.color;
			}
			ParticleSystem ps = go.GetComponent<ParticleSystem>();
			if (ps != null) {
				line += ps.isPlaying ? " particles playing" : " particles stopped";
			}
			AudioSource a = go.GetComponent<AudioSource>();
			if (a != null && a.volume != 1f) {
				line += string.Format(CultureInfo.InvariantCulture, " volume {0:0.##}", a.volume);
			}
			Console.WriteLine("  " + line);
		}
	}
}

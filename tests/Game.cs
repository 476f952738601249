using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A run of the game from one of the example's scenes, in a save folder of its own, driven by
/// fingers, keys and frames through the engine stand-in.
/// </summary>
public class Game {
	public readonly List<string> Said = new List<string>();
	public readonly string Path;

	public Game(string scene, string path = null) {
		Host.Reset();
		Path = path ?? System.IO.Path.Combine(System.IO.Path.GetTempPath(), "sigil-tests", System.IO.Path.GetRandomFileName());
		Host.DataPath = Path;
		Host.SetScreen(1080, 1920);
		Host.Seed(7);
		Host.Print = Said.Add;
		SaveLoad.savedGame = new Gamestate();
		SaveLoad.savedSigns = new SignConfig();
		SaveLoad.savedSignsArc = new SignConfigArc();
		Inp.fading = false;
		AudioListener.volume = 1;
		Scenes.Register();
		Host.Load(scene);
		Frames(2);
	}

	/// <summary>A run past the menu, with pack and level chosen, opened at scene.</summary>
	public static Game Open(string scene, int pack, int level = 0) {
		Game g = new Game("Menu");
		StoreCont.packSelected = pack;
		LevelTileSpawner.levelselect = level;
		g.Go(scene);
		return g;
	}

	/// <summary>Loads a scene as the game would, and runs its first frames.</summary>
	public void Go(string scene) {
		Host.Load(scene);
		Frames(2);
	}

	public void Frames(int n) {
		for (int i = 0; i < n; i++) {
			Host.Frame();
		}
	}

	public void Wait(float seconds) { Frames((int)Math.Ceiling(seconds * 30)); }

	public GameObject Find(string name, int index = 0) { return All(name).ElementAt(index); }
	public IEnumerable<GameObject> All(string name) { return Host.Live.Where(g => g.name == name); }
	public T Get<T>(string name) where T : Component { return Find(name).GetComponent<T>(); }
	public Vector2 At(GameObject go) { return Host.ScreenPoint(go.transform.position); }
	public Vector2 At(string name, int index = 0) { return At(Find(name, index)); }

	public void Touch(params Vector2[] p) { Host.Touch(p); Host.Frame(); }
	public void Release() { Host.Release(); Host.Frame(); }
	public void Tap(Vector2 p) { Touch(p); Release(); }
	public void Tap(string name, int index = 0) { Tap(At(name, index)); }
	public void Drag(Vector2 from, Vector2 to) { Touch(from); Touch(to); Release(); }
	public void Escape() { Host.Key(KeyCode.Escape); Host.Frame(); }

	/// <summary>Taps, then waits out the fade to the next scene.</summary>
	public void TapThrough(string name, int index = 0) { Tap(name, index); Wait(1.2f); }

	/// <summary>The node nearest a world point.</summary>
	public GameObject Node(float x, float y) {
		return All("Node(Clone)").OrderBy(n => (n.transform.position - new Vector3(x, y, 0)).magnitude).First();
	}

	public bool Heard(string text) { return Said.Any(s => s.Contains(text)); }
}
